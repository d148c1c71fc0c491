using System;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the result of a delete operation.
    /// </summary>
    public enum DeleteResultType
    {
        /// <summary>
        /// Object was not specified for delete.
        /// </summary>
        NoSuccess = -1,

        /// <summary>
        /// Object was deleted.
        /// </summary>
        Deleted = 0,

        /// <summary>
        /// Operation ended with an error.
        /// </summary>
        Error = 3,

        /// <summary>
        /// Not authorized to perform this operation.
        /// </summary>
        NotAuthorized = 5,

        /// <summary>
        /// Object was not found in database.
        /// </summary>
        NotFound = 10,

        /// <summary>
        /// Is used for an IO exception.
        /// </summary>
        IoError = 20
    }
}
