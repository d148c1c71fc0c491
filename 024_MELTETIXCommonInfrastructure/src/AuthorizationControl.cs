namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Role and status strings are compared as plain values; keep casing stable.
    /// </summary>
    public struct AuthorizationControl
    {
        /// <summary>
        /// The owner role
        /// </summary>
        public const string OwnerRole = "owner";

        /// <summary>
        /// The guest role
        /// </summary>
        public const string GuestRole = "guest";

        public const string GroupUserDelimiter = "\\";

        public const string PrivateStatus = "PRIVATE";

        public const string SharedStatus = "SHARED";

    }
}
