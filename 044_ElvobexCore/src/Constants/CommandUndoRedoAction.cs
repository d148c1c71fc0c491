namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the actions that can be assigned to a command.
    /// </summary>
    public enum CommandUndoRedoAction
    {
        /// <summary>
        /// An undefined item.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Start of a group that will be undone and redone together.
        /// </summary>
        GroupStart = 1,

        /// <summary>
        /// End of a group that will be undone and redone together.
        /// </summary>
        GroupEnd = 2,

        #region StructureNodes

        /// <summary>
        /// Node were edited.
        /// </summary>
        EditNode = 10,

        /// <summary>
        /// Node was created.
        /// </summary>
        CreateNode = 11,

        /// <summary>
        /// Node was deleted.
        /// </summary>
        DeleteNode = 12,

        /// <summary>
        /// Node was moved.
        /// </summary>
        MoveNode = 13,

        /// <summary>
        /// Nodes where converted.
        /// </summary>
        ConvertNodes=14,

        /// <summary>
        /// Tag was edited.
        /// </summary>
        EditTag = 15,

        /// <summary>
        /// Nodes were sorted.
        /// </summary>
        SortNodes= 16,

        /// <summary>
        /// Nodes were moved up or down.
        /// </summary>
        MoveNodesUpDown = 17,

        #endregion
        #region Documents

        /// <summary>
        /// An annotation was edited.
        /// </summary>
        EditAnnotation = 20,

        /// <summary>
        /// Document category was edited.
        /// </summary>
        ChangeCategory = 21,

        /// <summary>
        /// An attachment was created.
        /// </summary>
        CreateAttachment = 22,

        /// <summary>
        /// An attachment was deleted.
        /// </summary>
        DeleteAttachment = 23,

        #endregion
        #region Authorization contexts

        /// <summary>
        /// An authorization context was created.
        /// </summary>
        CreateAuthorizationContext = 25,

        /// <summary>
        /// An authorization context was deleted.
        /// </summary>
        DeleteAuthorizationContext = 26,

        #endregion
        #region SelectedNode

        /// <summary>
        /// A tree node was selected.
        /// </summary>
        SelectedTreeNodeChanged = 30,

        /// <summary>
        /// An attachment in document pane was selected.
        /// </summary>
        SelectedListItemChanged = 31,

        /// <summary>
        /// A project was selected.
        /// </summary>
        SelectedProjectChanged = 32
        #endregion
    }
}
