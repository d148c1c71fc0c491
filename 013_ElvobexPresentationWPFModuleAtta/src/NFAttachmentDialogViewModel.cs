/*
 * The view model behind an attachment dialog: it holds the dialog's form fields, layout sizes and
 * option flags, and pairs each command with a handler and an enabled check. On attach it validates
 * the fields, builds the target info, picks a relation column name and hands the info to the
 * attachment controller. It then passes the outcome to the view and to HandleResult. Initialize is
 * meant to run before the dialog shows: it takes the open project's structure view model,
 * refreshes the document info, sets the title and OK text, and then notifies the view of every
 * property. With the shared creation policy, one instance serves every opening, so state such as
 * _selectedNodeId carries over between openings.
 */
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

        /// <summary>
        /// The attach handler writes its outcome to this view's Result, so it must be set before
        /// attaching.
        /// </summary>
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
        public bool ShowRelationColumnGroup => ShowRelationColumnOptions;
        /// <summary>
        /// When no relation column is selected, this lets the attach handler use the column name
        /// carried by the target.
        /// </summary>
        public bool CreateRelationColumnsOnDemmand { get; set; } = true;
        /// <summary>
        /// This is the last fallback in the attach handler, used only when neither a selected nor a
        /// target column name exists.
        /// </summary>
        public bool AttachToDefaultRelationColumn { get; set; } = true;
        public bool RtfReadOnly => true;
        /// <summary>
        /// Reading goes through GetLeftSideWidth rather than the stored field, so a value that was
        /// set is not necessarily the value read back.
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

        /// <summary>
        /// The steps run in order: validate, build the target, resolve the column name, attach,
        /// then report the result.
        /// </summary>
        private void AttachCommandHandler()
        {
            ValidateAll();

            // If validation fails, nothing is attached and the view's Result is left unchanged.
            if (ValidationResults.IsValid)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    var target = BuildTargetInfo();
                    var columnName = SelectedRelationColumnName;

                    // Column choice follows a precedence. For example, a selected "A" always wins.
                    // With none selected, on-demand enabled and a target column "B", the handler
                    // uses "B". Otherwise it uses the default name if that flag is set, and if
                    // not, the name stays empty.
                    if (string.IsNullOrEmpty(columnName) && CreateRelationColumnsOnDemmand && !string.IsNullOrEmpty(target.ColumnName))
                        columnName = target.ColumnName;

                    if (string.IsNullOrEmpty(columnName) && AttachToDefaultRelationColumn)
                        columnName = DefaultRelationColumnName;

                    // A target without values attaches nothing, and the view gets no result.
                    if (target.HasValues)
                    {
                        NFSaveResult result;

                        // The attachment info handed to the dialog, with the dialog's fields and
                        // nodes, goes the controller's attach path.
                        target.Info.RelationColumnName = columnName;
                        // The controller's true or false is mapped onto the two save results
                        // passed on below.
                        result = AttachmentController.AttachByDialog(target.Info) ? NFSaveResult.Ok : NFSaveResult.NoSuccess;

                        // Clearing the selected node here means the shared instance does not carry
                        // this selection into the next opening.
                        _selectedNodeId = Guid.Empty;
                        View.Result = result;
                        HandleResult(result);
                    }

                    Cursor.Current = Cursors.Default;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged here and not rethrown, so the dialog stays open.
                    LoggingHelper.HandleException(ex);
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
            // Loading a list item's saved target and its attached document into the dialog's text
            // editor goes through the old node wrapper and the controller's OpenFile, which this
            // version has no counterpart for: the command answers as disabled.
        }

        /// <summary>
        /// This clears the node selection and the entered fields, but leaves DocumentName and the
        /// chosen relation column as they are.
        /// </summary>
        private void UnselectAllCommandHandler()
        {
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
            // This is enabled only while _hasLastSelections is set.
            return _hasLastSelections;
        }

        private bool CanLoadSavedSelectionsCommand()
        {
            // Nothing can be loaded (see LoadSavedSelectionsCommandHandler).
            return false;
        }

        private bool CanNotImplementedCommand()
        {
            return false;
        }

        private bool CanUnselectAllCommand()
        {
            // HasSelection decides this, so the command is disabled when nothing is selected.
            return HasSelection();
        }

        public void OnHelp()
        {
            // Help is the dialog window's (its view's HelpContext); HelpService has no counterpart here.
        }

        public bool CanHelp()
        {
            return true;
        }

        #endregion

        #region Member

        /// <summary>
        /// This is reset to Guid.Empty after an attach that had target values and by Unselect All.
        /// </summary>
        private Guid _selectedNodeId;

        #endregion

        #region Methods

        public void Initialize(object Obj = null)
        {
            ProjectStructureViewModel = InfrastructureClientService.ActiveOpenProjectStructureViewModel;
            UpdateDocumentInfo();

            // The title is overwritten on every call, while the OK text is filled only when empty,
            // so text set by a caller beforehand survives.
            Title = "Anlage";

            if (string.IsNullOrEmpty(OkButtonText))
                OkButtonText = "Anlegen";

            // The dialog shows what was set here (its view bound the shared view model before it was loaded), and
            // the open project's tree in which its target nodes are checked.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// A null or empty link does nothing.
        /// </summary>
        public void ProcessHyperlink(string Hyperlink)
        {
            if (!string.IsNullOrEmpty(Hyperlink))
            {
                // Opening the linked document in the dialog's text editor goes through the
                // controller's OpenFile, which this version has no counterpart for.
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
