/*
 * Choices for placing exported text in a project, either as a structure node or as a list item.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ExportTextDocumentToProjectType
    {
        ContextStructureNode = 1,
        NewStructureNodeSibbling = 2,
        NewStructureNodeChild = 3,
        NewListItem = 4,
    }
}
