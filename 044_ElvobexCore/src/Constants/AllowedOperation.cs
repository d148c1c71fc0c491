namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents allowed operation for this entity.
    /// </summary>
    public enum AllowedOperation
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        None = 0,

        /// <summary>
        /// All ops.
        /// </summary>
        All = 0x01,

        /// <summary>
        /// Read access.
        /// </summary>
        Read = 0x02,

        /// <summary>
        /// Write access.
        /// </summary>
        Write = 0x04,

        /// <summary>
        /// Delete access.
        /// </summary>
        Delete = 0x08
    }
}
