namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents several authorization constants for a AuthContainerStructureNode object.
    /// </summary>
    public struct AuthorizationControl
    {
        /// <summary>
        /// Name of the owner role.
        /// </summary>
        public const string OwnerRole = "owner";

        /// <summary>
        /// Name of the guest role.
        /// </summary>
        public const string GuestRole = "guest";

        /// <summary>
        /// Delimiter between group name and user name in AuthContainerStructureNode.AddOwner().
        /// </summary>
        public const string GroupUserDelimiter = "\\";

        /// <summary>
        /// Private status used in the persist layer.
        /// </summary>
        public const string PrivateStatus = "PRIVATE";

        /// <summary>
        /// Shared status used in the persist layer.
        /// </summary>
        public const string SharedStatus = "SHARED";
    }
}
