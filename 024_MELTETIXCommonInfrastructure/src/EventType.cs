/*
 * Kinds of recorded events, grouped by range. Entity and reference changes are below 100, sync and
 * transaction markers are in the 100s, and Snapshot is 200. The values 4 and 6 to 9 are unused.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum EventType
    {
        None = 0,
        EntityCreated = 1,
        EntityUpdated = 2,
        EntityDeleted = 3,
        EntityParentChanged = 5,
        AuthorizationAdded = 10,
        AuthorizationRemoved = 11,
        ExternalReferenceAdded = 12,
        ExternalReferenceRemoved = 13,

        SyncStart = 100,
        SyncEnd = 101,
        TransactionFinished = 110,

        Snapshot = 200
    }
}
