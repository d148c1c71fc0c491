/*
 * Kinds of undo/redo steps in numeric bands: GroupStart and GroupEnd as group markers at 1 to 2,
 * node edits at 10 to 17, annotation, category, attachment and authorization changes at 20 to 26,
 * and selection changes at 30 to 32.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum CommandUndoRedoAction
    {
        Undefined = 0,
        GroupStart = 1,
        GroupEnd = 2,
        EditNode = 10,
        CreateNode = 11,
        DeleteNode = 12,
        MoveNode = 13,
        ConvertNodes = 14,
        EditTag = 15,
        SortNodes = 16,
        MoveNodesUpDown = 17,
        EditAnnotation = 20,
        ChangeCategory = 21,
        CreateAttachment = 22,
        DeleteAttachment = 23,
        CreateAuthorizationContext = 25,
        DeleteAuthorizationContext = 26,
        SelectedTreeNodeChanged = 30,
        SelectedListItemChanged = 31,
        SelectedProjectChanged = 32,

    }
}
