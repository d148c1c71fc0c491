/*
 * Operation modes of the project structure, numbered 0–5.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ProjectStructureOperationMode
    {
        Normal,
        CreateAttachments,
        ManageSyncGroup,
        ActiveTableEditor,
        /// <summary>
        /// This is a separate mode with the value 4, not a bitwise combination: CreateAttachments |
        /// ActiveTableEditor would give 3.
        /// </summary>
        CreateAttachmentsAndActiveTableEditor = 1 + 3,
        ManageLinks = 2 + 3
    }
}
