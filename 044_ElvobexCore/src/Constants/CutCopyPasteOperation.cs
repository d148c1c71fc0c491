namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the actions that can be assigned to a command. For list containing realted objects only!
    /// Note 1: Use same semantica as on Win & Mac, so DeepSyn Copy actually has deep copy an <b>no</b> link the project id semantic.
    /// Note 2: Do not confuse with clipboardDataType and transformations seen in the editor!.
    /// </summary>
    public enum CutCopyPasteOperation
    {
        /// <summary>
        /// A Flat copy.
        /// </summary>
        FlatCopy = 0x01,

        /// <summary>
        /// A Deep copy.
        /// </summary>
        DeepCopy = 0x02,

        /// <summary>
        /// A move, that is actually a MoveNodes operation in the engine!
        /// </summary>
        Move = 0x03,

        /// <summary>
        /// A flat sync copy, that is actually a file pool import with syncGroupId!
        /// </summary>
        FlatSyncCopy = 0x04,

        /// <summary>
        /// A deep sync copy, that is actually a file pool import with syncGroupId!
        /// </summary>
        DeepSyncCopy = 0x05,

        /// <summary>
        /// A link will also re-use the guid of the attachment (similar to FlatCopy).
        /// </summary>
        Link = 0x06,

        /// <summary>
        /// A hyperlink.
        /// </summary>
        Hyperlink = 0x07
    }
}
