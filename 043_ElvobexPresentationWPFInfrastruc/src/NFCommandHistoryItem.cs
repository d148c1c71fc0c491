/*
 * Holds one entry of the undo/redo history: an action kind plus whatever the action touched, such
 * as structure item view models, a node, annotation, attachment, authorization context, a property
 * name with its old and new values, old and new parent nodes, old and new identifiers, and the
 * view model shown at the time. The constructor starts every field empty, null or Undefined, so a
 * caller fills in only what its action needs. GetActionString turns the action into a fixed label,
 * and ToString builds a multi-line text from that label, the node's runtime type and, for EditNode
 * only, the property and its values.
 */
using System;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// stellt ein Undo Redo-Kommando dar
    /// </summary>
    [Serializable]
    public class NFCommandHistoryItem : Microsoft.Practices.Prism.ViewModel.NotificationObject, IDisposable
    {


        #region Constructor - Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NFCommandHistoryItem()
        {
            IsNavigationAction = false;
            IsInsertedNavigationAction = false;
            // Undefined is the starting action; GetActionString prints it as "Undefined", which is
            // distinct from the "*Unknown*" label used for values without a case.
            Action = Elvobex.Common.NFCommandUndoRedoAction.Undefined;
            StructureItemViewModel = null;
            StructureItemViewModel2 = null;
            Node = null;
            Annotation = null;
            Attachment = null;
            AuthorizationContext = null;
            // The property name and type start as empty strings rather than null, so an EditNode
            // item whose PropertyName was never set prints "Property: " with nothing after it.
            PropertyName = "";
            PropertyType = "";
            OldValue = null;
            NewValue = null;
            OldParent = null;
            NewParent = null;
            OldGuid = Guid.Empty;
            NewGuid = Guid.Empty;
            ViewModel = null;
        }

        #endregion

        #region Dispose handling

        private bool _Disposed = false;

        /// <summary>
        /// 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This keeps the finalizer from calling Dispose(false) again after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            // The flag is set on every call, so a second Dispose or a later finalizer run leaves
            // it true.
            _Disposed = true;
        }

        /// <summary>
        /// 
        /// </summary>
        ~NFCommandHistoryItem()
        {
            // The finalizer path passes false, which separates it from an explicit Dispose call.
            Dispose(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 
        /// </summary>
        public Boolean IsNavigationAction { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public Boolean IsInsertedNavigationAction { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public Elvobex.Common.NFCommandUndoRedoAction Action { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFStructureItemViewModel StructureItemViewModel { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFStructureItemViewModel StructureItemViewModel2 { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFNode Node { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFAnnotation Annotation { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFAttachment Attachment { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public NFAuthorizationContext AuthorizationContext { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public String PropertyName { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public String PropertyType { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public Object OldValue { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public Object NewValue { get; set; }
        /// <summary>
        /// Includes the old parent node for MoveNode and DeleteNode.
        /// </summary>
        public NFNode OldParent { get; set; }
        /// <summary>
        /// Includes the new parent node for MoveNode and CreateNode.
        /// </summary>
        public NFNode NewParent { get; set; }
        /// <summary>
        /// Includes the OldUuid for DeleteNode, CreateNode and EditNode operations
        /// </summary>
        public Guid OldGuid { get; set; }
        /// <summary>
        /// Includes the NewUuid for EditNode operations
        /// </summary>
        public Guid NewGuid { get; set; }
        /// <summary>
        /// Includes the ViewModel being shown at the time the operation was executed.
        /// Is necessary for Undo - Redo actions occur in the same model at the same time.
        /// </summary>
        public NFViewModelLight ViewModel { get; set; }
        /// <summary>
        /// 
        /// </summary>
        public string Text
        {
            get
            {
                return "";
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string GetActionString()
        {
            // Each listed enum value maps to its own name as a fixed string.
            switch (Action)
            {
                case Elvobex.Common.NFCommandUndoRedoAction.GroupStart: return "GroupStart";
                case Elvobex.Common.NFCommandUndoRedoAction.GroupEnd: return "GroupEnd";

                case Elvobex.Common.NFCommandUndoRedoAction.CreateNode: return "CreateNode";
                case Elvobex.Common.NFCommandUndoRedoAction.DeleteNode: return "DeleteNode";
                case Elvobex.Common.NFCommandUndoRedoAction.EditNode: return "EditNode";
                case Elvobex.Common.NFCommandUndoRedoAction.MoveNode: return "MoveNode";
                case Elvobex.Common.NFCommandUndoRedoAction.ConvertNode: return "ConvertNode";
                case Elvobex.Common.NFCommandUndoRedoAction.ChangeCategory: return "ChangeCategory";

                case Elvobex.Common.NFCommandUndoRedoAction.EditAnnotation: return "EditAnnotation";

                case Elvobex.Common.NFCommandUndoRedoAction.SelectedListItemChanged: return "SelectedListItemChanged";
                case Elvobex.Common.NFCommandUndoRedoAction.SelectedProjectChanged: return "SelectedProjectChanged";
                case Elvobex.Common.NFCommandUndoRedoAction.SelectedTreeNodeChanged: return "SelectedTreeNodeChanged";

                case Elvobex.Common.NFCommandUndoRedoAction.EditTag: return "EditTag";

                case Elvobex.Common.NFCommandUndoRedoAction.Undefined: return "Undefined";
                // Any enum value without a case of its own gets this label instead of throwing.
                default: return "*Unknown*";
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Every part begins with a newline, so the result starts with a line break. For
            // example, an EditNode item with PropertyName "Name", OldValue "A" and NewValue null
            // yields "\n[NFCommandHistoryItem]\nAction  : EditNode\nProperty: Name\nOld value: A",
            // with a Nodetype line added when Node is set.
            string str = "";
            str += "\n[NFCommandHistoryItem]";
            str += String.Format("\nAction  : {0}", GetActionString());
            // Only the runtime type of the node is printed, not its contents.
            if (Node != null) { str += String.Format("\nNodetype: {0}", Node.GetType()); }
            // Property and values are printed only for EditNode; other actions leave them out even
            // when they are set.
            if (Action == Elvobex.Common.NFCommandUndoRedoAction.EditNode)
            {
                str += String.Format("\nProperty: {0}", PropertyName);
                // Null values are skipped; non-null values are formatted with their own ToString.
                if (OldValue != null) { str += String.Format("\nOld value: {0}", OldValue); }
                if (NewValue != null) { str += String.Format("\nNew value: {0}", NewValue); }
            }
            return str;
        }
        #endregion
    }
}
