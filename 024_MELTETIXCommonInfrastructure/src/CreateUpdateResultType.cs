/*
 * Outcome of a create, update or copy, with alias names sharing the numbers of earlier members.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum CreateUpdateResultType
    {
        Default = 0,
        Created = 1,
        Updated = 2,
        Error = 3,
        ConcurrencyConflict = 4,
        NotAuthorized = 5,
        Deleted = 6,
        SourceNotFound = 10,
        TargetNotFound = 11,
        NoUpdateNecessary = 15,
        IoError = 20,
        /// <summary>
        /// Aliases share values, e.g. Created, Added and Create are all 1, so a switch may list
        /// only one of them; two such labels would not compile.
        /// </summary>
        Added = Created,
        Create = Created,
        Update = Updated,
        Copy = 7,
        SavedAsCopy = Copy,
        ConcurrentUpdate = ConcurrencyConflict,
        Conflict = ConcurrencyConflict,
        OtherError = Error,
        NothingToUpdate = NoUpdateNecessary,
        InvalidData = 12,
        LockUpdated = 16,
        IoIssueRaisedGracefullyGetNewItemAndRetry = 21
    }
}
