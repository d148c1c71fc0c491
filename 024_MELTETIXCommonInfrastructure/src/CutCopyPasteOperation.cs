namespace MELTETIX.Common.Infrastructure
{
    public enum CutCopyPasteOperation
    {
        /// <summary>
        /// Starts at 1, so default(CutCopyPasteOperation), which is 0, is not a defined member.
        /// </summary>
        FlatCopy = 1,       // Normal copy operation 
        DeepCopy = 2,       // A node and all its children
        Move = 3,           // All selected nodes move and "only" they are are selected
        FlatSyncCopy = 4,
        DeepSyncCopy = 5,
        Link = 6,           // Structur
        Hyperlink = 7,
        Copy = DeepCopy,
        CopyDeep = DeepCopy,
        SyncCopy = FlatSyncCopy,
        CopySyncCopy = FlatSyncCopy,
        CopyLink = Link,
        CopyHardlink = Hyperlink,
        SwapMove = 8
    }
}
