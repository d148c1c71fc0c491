namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents values to specify the type of attachment actions.
    /// </summary>
    public enum AttachAction
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// As new reference to the box.
        /// </summary>
        AttachBox = 0x01,

        /// <summary>
        /// Attach to list view.
        /// </summary>
        ToList = 0x02,
         
        /// <summary>
        /// Attach to structure view.
        /// </summary>
        ToStructure = 0x04,

        /// <summary>
        /// Attach to project database.
        /// </summary>
        ToProject = 0x08
    }
}
