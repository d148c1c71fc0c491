using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed partial class NFAttachmentDialogViewModel : NFViewModel
    {
        #region Properties

        public INFAttachmentView View { get; set; }
        public INFProjectController ProjectController { get; private set; }
        public INFAttachmentController AttachmentController { get; private set; }
        public INFRichTextManager RichTextManager { get; set; }
        public INFProjectStructureViewModel ProjectStructureViewModel { get; set; }

        public bool EditSyncGroupMode { get; set; } = true;
        public ImageSource SourceImage { get; set; }
        public string DocumentName { get; set; }
        public string TargetValue { get; set; }
        public DateTime? ReferenceDate { get; set; }
        public string Title { get; set; }
        public string Remarks { get; set; }
        public string Annotation { get; set; }
        public int SelectedTargetType { get; set; }
        public ObservableCollection<string> RelationColumnNames { get; private set; }
        public string SelectedRelationColumnName { get; set; }
        public bool ShowRelationColumnOptions { get; set; } = true;
        /// <summary>
        /// This always mirrors ShowRelationColumnOptions and has no state of its own.
        /// </summary>
        public bool ShowRelationColumnGroup => ShowRelationColumnOptions;
        public bool CreateRelationColumnsOnDemmand { get; set; } = true;
        public bool AttachToDefaultRelationColumn { get; set; } = true;
        public bool RtfReadOnly => true;
        /// <summary>
        /// The setter only stores the backing field. The getter is computed, so reading back need
        /// not return the value just set.
        /// </summary>
        public double LeftSideWidth { set => _leftSideWidth = value; get => GetLeftSideWidth(); }
        public double RightTopSideHeight { set => _rightTopSideHeight = value; get => GetRightTopSideHeight(); }
        public bool UseDefaultStyleSettings { get; set; } = true;
        public string OkButtonText { get; set; }
        public int ZoomFactor { get; set; }
        public bool SpellCheckingEnabled { get; set; } = true;
        public bool HyphenationEnabled { get; set; } = true;

        #endregion

        #region Commands

        public ICommand NotImplementedCommand { get; private set; }
        public ICommand LoadLastSelectionsCommand { get; private set; }
        public ICommand LoadSavedSelectionsCommand { get; private set; }
        public ICommand UnselectAllCommand { get; private set; }
        public ICommand AttachCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand HelpCommand { get; private set; }

        #endregion

        #region Command Handlers

        private void AttachCommandHandler()
        {
            ValidateAll();

            if (ValidationResults.IsValid)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The editor gives up focus before the target, change flag and document format
                    // are read for the save below.
                    View.ActiveDisplay.KillFocus();

                    var target = BuildTargetInfo();
                    var columnName = SelectedRelationColumnName;

                    // The relation column is resolved in a fixed order. The user's selection wins,
                    // then the target's own column if on-demand creation is enabled, then the
                    // default column if that option is set. If all three are empty or disabled,
                    // columnName stays empty and is passed on as is.
                    if (string.IsNullOrEmpty(columnName) && CreateRelationColumnsOnDemmand && !string.IsNullOrEmpty(target.ColumnName))
                        columnName = target.ColumnName;

                    if (string.IsNullOrEmpty(columnName) && AttachToDefaultRelationColumn)
                        columnName = DefaultRelationColumnName;

                    // Nothing is saved when the target has no values, so View.Result and the
                    // change flag stay as they were.
                    if (target.HasValues)
                    {
                        NFSaveResult result;

                        // Multi-user projects go through SaveExt. It takes two extra numeric
                        // arguments, both passed as 0 here, around target.Value. Single-user
                        // projects use Save without them.
                        if (ProjectController.ProjectModeMultiuser)
                        {
                            result = AttachmentController.SaveExt(Title, Remarks, Annotation,
                                _attachmentId,
                                target.TargetType, target.TargetValue, target.RelationID, target.ColumnName,
                                columnName,
                                target.Date, target.ReferenceDate, target.Reference, 0, target.Value, 0,
                                RichTextManager.Changed,
                                View.ActiveDisplay.GetDocumentFormat());
                        }
                        else
                        {
                            result = AttachmentController.Save(Title, Remarks, Annotation,
                                _attachmentId,
                                target.TargetType, target.TargetValue, target.RelationID, target.ColumnName,
                                columnName,
                                target.Date, target.ReferenceDate, target.Reference, target.Value,
                                RichTextManager.Changed,
                                View.ActiveDisplay.GetDocumentFormat());
                        }

                        // The change flag is reset only after a save call has returned. A save
                        // that throws leaves it set.
                        RichTextManager.Changed = false;
                        // The node id is cleared after a save. The next attach then does not carry
                        // over the previous selection.
                        _selectedNodeId = Guid.Empty;
                        // The result is stored on the view before HandleResult runs, so the view
                        // already holds it whatever HandleResult does.
                        View.Result = result;
                        HandleResult(result);
                    }

                    Cursor.Current = Cursors.Default;
                }
                catch (Exception ex)
                {
                    ProjectController.ShowExceptionDialog(ex);
                }
            }
        }

        private void CancelCommandHandler(object obj = null)
        {
        }

        private void LoadLastSelectionsCommandHandler(object obj = null)
        {
        }

        private void LoadSavedSelectionsCommandHandler(NFStructureNode node)
        {
            // Only non-structure nodes can be loaded. Structure nodes, and items whose TargetValue
            // is empty, are ignored.
            if (node.IsNonStructureNode)
            {
                var item = node.BaseObject as NFListItem;

                if (!string.IsNullOrEmpty(item?.TargetValue))
                {
                    if (item.HasAttachmentReference)
                    {
                        var attachment = AttachmentController.OpenFile(item.ID);

                        // The other-user notice does not stop loading. The document still loads
                        // when FileOpened is true, and OpenedByCurrentUser is passed on to the
                        // rich-text manager.
                        if (attachment.IsOpenedOtherUser)
                            attachment.ShowMessage("Die verknüpfte Anlage ist zur Zeit von einem anderen Benutzer geöffnet.");

                        if (attachment.FileOpened)
                        {
                            RichTextManager.Initialize(attachment.File, attachment.OpenedByCurrentUser);
                            // The target value is applied before it is stored in TargetValue and
                            // before the node is selected, both here and in the branch without an
                            // attachment.
                            ApplyTargetValue(item.TargetValue);
                            TargetValue = item.TargetValue;
                            SelectNode(node.BaseID);
                            UpdateDocumentInfo();
                        }
                        else
                        {
                            // The "not found" message is shown only when the controller flagged a
                            // message. Otherwise a failed open stays silent.
                            if (attachment.MessageAssigned)
                                attachment.ShowMessage("Keine Anlage gefunden");
                        }
                    }
                    else
                    {
                        ApplyTargetValue(item.TargetValue);
                        TargetValue = item.TargetValue;
                        SelectNode(node.BaseID);
                    }
                }
            }
        }

        private void UnselectAllCommandHandler()
        {
            // Clearing the node id together with the form fields lets the next attach start from
            // an empty selection.
            _selectedNodeId = Guid.Empty;
            ClearNodeSelection();
            TargetValue = null;
            ReferenceDate = null;
            Title = null;
            Annotation = null;
            Remarks = null;
        }

        private bool CanAttachCommand()
        {
            return true;
        }

        private bool CanCancelCommand()
        {
            return true;
        }

        private bool CanHelpCommand()
        {
            return true;
        }

        private bool CanLoadLastSelectionsCommand()
        {
            // Loading the last selections is enabled only when _hasLastSelections is set.
            return _hasLastSelections;
        }

        private bool CanLoadSavedSelectionsCommand()
        {
            // Loading saved selections is enabled only when the structure's current item counts as
            // loadable.
            return IsLoadableNode(ProjectStructureViewModel.SelectedItem);
        }

        private bool CanNotImplementedCommand()
        {
            return false;
        }

        private bool CanUnselectAllCommand()
        {
            // Unselect is enabled only while something is selected.
            return HasSelection();
        }

        public void OnHelp()
        {
            HelpService.ShowHelp(View.AttachmentDialog, CrossHelp.NFHelpIndex.HelpAttachmentDialog);
        }

        public bool CanHelp()
        {
            return true;
        }

        #endregion

        #region Member

        private Guid _selectedNodeId;

        #endregion

        #region Methods

        public void Initialize(object Obj = null)
        {
            var documentFormatInfo = Obj as NFDocumentFormatInfo;

            // Every Initialize call resets the title to the default text.
            Title = "Anlage";

            // The document format is applied only when both an active display and a format object
            // are present. Any other argument is ignored.
            if (View?.ActiveDisplay != null && documentFormatInfo != null)
                View.ActiveDisplay.DocumentFormat = documentFormatInfo;

            // A button text set before Initialize is kept. The default is used only when it is
            // null or empty.
            if (string.IsNullOrEmpty(OkButtonText))
                OkButtonText = "Anlegen";
        }

        public void ProcessHyperlink(string Hyperlink)
        {
            if (!string.IsNullOrEmpty(Hyperlink))
            {
                Cursor.Current = Cursors.WaitCursor;
                // The hyperlink must hold a GUID string. new Guid throws FormatException for any
                // other text, so the wait cursor is not reset in that case.
                var attachment = AttachmentController.OpenFile(new Guid(Hyperlink));

                if (attachment.IsOpenedOtherUser)
                    attachment.ShowMessage("Dokument wird von einem anderen Benutzen geöffnet.");

                // The document opens in the dialog's own rich-text manager, reached through the
                // view.
                if (attachment.FileOpened)
                    View.AttachmentDialog.RichTextManager.Initialize(attachment.File, attachment.OpenedByCurrentUser);
                else
                {
                    if (attachment.MessageAssigned)
                        attachment.ShowMessage("Dokument konnte nicht ge?ffnet werden");
                }

                Cursor.Current = Cursors.Default;
            }
        }

        public override void UpdateCommandStates()
        {
        }

        public override void SubscribeToEvents()
        {

        }

        public override void UnsubscribeFromEvents()
        {

        }

        protected override void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
