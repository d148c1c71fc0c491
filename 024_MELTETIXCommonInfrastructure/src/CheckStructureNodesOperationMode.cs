/*
 * Modes for checking structure nodes; AttachDocument is the default 0.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum CheckStructureNodesOperationMode
    {
        AttachDocument = 0,
        ManageSyncGroup = 1,
        ManageLinks = 2,
    }
}
