using System;

namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the result of a create, update or delete operation.
    /// </summary>
    public enum CreateUpdateResultType
    {
        /// <summary>
        /// Undefined result, no call to actor system.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Created.
        /// </summary>
        Created = 1,

        /// <summary>
        /// Updated.
        /// </summary>
        Updated = 2,

        /// <summary>
        /// Operation ended with an error.
        /// </summary>
        Error = 3,

        /// <summary>
        /// Operation ended with a concurrency conflict.
        /// </summary>
        ConcurrencyConflict = 4,

        /// <summary>
        /// Not authorized to perform this operation.
        /// </summary>
        NotAuthorized = 5,

        /// <summary>
        /// Object was deleted.
        /// </summary>
        Deleted = 6,

        /// <summary>
        /// Source object not found in database.
        /// </summary>
        SourceNotFound = 10,

        /// <summary>
        /// Target object not found in database.
        /// </summary>
        TargetNotFound = 11,

        /// <summary>
        /// Is used for a command where the objects ar ethe same , like create connection between same structurenode id.
        /// </summary>
        NoUpdateNecessary = 15,

        /// <summary>
        /// Is used for an IO exception.
        /// </summary>
        IoError = 20
    }
}
