namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the operation mode in which StructureNodes can be selected for.
    /// </summary>
    public enum CheckStructureNodesOperationMode
    {
        /// Attach document
        AttachDocument,

        /// Manage synchronization group
        ManageSyncGroup,

        /// Manage links
        ManageLinks
    }
}
