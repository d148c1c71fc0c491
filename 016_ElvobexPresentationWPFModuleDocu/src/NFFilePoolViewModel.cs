/*
 * Shows a pool directory as a tree of file and folder rows and keeps that tree in step with the
 * disk through a FileSystemWatcher. It offers commands to add, open, view, paste, attach (with or
 * without moving the source), export, zip and delete the selected entries. Refresh works out the
 * pool path from the settings and the active project, rebuilds every row, then wires and arms the
 * watcher. Reset clears the rows, disables the view model and disarms the watcher. Watcher
 * callbacks run on worker threads and hand every row change to the UI dispatcher. The project,
 * shell and attachment event subscriptions are tied to whether the pane is visible, while the two
 * docking events stay subscribed until disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using ZetaLongPaths;

using Elvobex.Common;
using Elvobex.Tools;
using Microsoft.Practices.Prism;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    /// <summary>
    /// The shared creation policy makes MEF hand out one instance per container, so every importer
    /// sees the same rows, selection and watcher.
    /// </summary>
    [Export(typeof(NFFilePoolViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFFilePoolViewModel : NFViewModel, INFFilePoolViewModel, INFShutDownSubscriber
    {
        #region INFViewModel members

        /// <summary>
        /// Guards the unsubscription in Dispose, so a second Dispose call skips it and only passes
        /// through to the base class.
        /// </summary>
        bool _Disposed = false;
        static readonly object _LockObject = new object();
        static readonly object _LockObject2 = new object();
        #endregion

        #region INFFilePoolViewModel members

        /// <summary>
        /// Re-entrancy guard for the SelectedFileRow setter: property-changed listeners that write
        /// SelectedFileRow back while the setter runs are ignored.
        /// </summary>
        bool _IgnoreFocusedRowEvent = false;
        bool _PreventSelectionEvents = false;
        readonly NFFilePoolRowViewModel _DummyFileRow;
        /// <summary>
        /// Backing field for the single focused row; the open and view commands and the single-file
        /// attach commands read it, not SelectedRows.
        /// </summary>
        NFFilePoolRowViewModel _SelectedFileRow;
        /// <summary>
        /// Top-level rows for the entries directly inside FilePoolPath; deeper entries hang in each
        /// folder row's Children, so lookups must walk the tree.
        /// </summary>
        private NFObservableCollection<NFFilePoolRowViewModel> _RootFileRows;
        IList<NFFilePoolRowViewModel> _RefreshRows;
        /// <summary>
        /// One watcher for the object's whole lifetime. It is created unarmed, pointed at
        /// FilePoolPath by Refresh, and switched off by Reset and around bulk copies and deletes.
        /// </summary>
        readonly FileSystemWatcher _FileWatcher;
        /// <summary>
        /// Last file that got through the Changed handler's duplicate test. It is compared by path
        /// and a reduced timestamp to drop repeated change notifications for the same write.
        /// </summary>
        ZlpFileInfo _LastChangedFileInfo;
        string _HeaderText = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the collections and all fourteen commands with their can-execute predicates. Only
        /// the two docking events are subscribed here; the rest follow pane visibility through
        /// SubscribeToEvents. The watcher exists but raises nothing until Refresh has set its path.
        /// </summary>
        public NFFilePoolViewModel()
            : base(true)
        {
            RootFileRows = new NFObservableCollection<NFFilePoolRowViewModel>();
            SelectedRows = new NFObservableCollection<NFFilePoolRowViewModel>();
            // Keeps the SelectedFileRow setter inert until Refresh has loaded rows and turns
            // selection events on.
            SelectionEvents = false;
            SortingAllowed = true;
            SingleSortingPrevent = false;
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            IsEnabled = false;
            TableLayoutChanged = false;
            // GetSettings is empty in this class, so this call reads nothing.
            GetSettings();
            _FileWatcher = new FileSystemWatcher();

            // These two subscriptions last until Dispose. They let the view model learn when
            // docking shows or hides the pane without going through the ViewVisible setter.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            AddDocumentsCommand = new DelegateCommand(OnAddDocuments, CanAddDocuments);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);
            ViewDocumentCommand = new DelegateCommand(OnViewDocument, CanViewDocument);
            InsertCommand = new DelegateCommand(OnInsert, CanInsert);
            AttachViaDialogCommand = new DelegateCommand(OnAttachViaDialog, CanAttachViaDialog);
            AttachToStructureCommand = new DelegateCommand(OnAttachToStructure, CanAttachToStructure);
            AttachToListCommand = new DelegateCommand(OnAttachToList, CanAttachToList);
            // The three move variants reuse the plain attach predicates, so moving is allowed
            // exactly when attaching is.
            MoveAndAttachViaDialogCommand = new DelegateCommand(OnMoveAndAttachViaDialog, CanAttachViaDialog);
            MoveAndAttachToStructureCommand = new DelegateCommand(OnMoveAndAttachToStructure, CanAttachToStructure);
            MoveAndAttachToListCommand = new DelegateCommand(OnMoveAndAttachToList, CanAttachToList);
            ExportDocumentsCommand = new DelegateCommand(OnExportDocuments, CanExportDocuments);
            ExportToZipCommand = new DelegateCommand(OnExportToZip, CanExportToZip);
            DeleteCommand = new DelegateCommand(OnDelete, CanDelete);
            RefreshCommand = new DelegateCommand(OnRefresh, CanRefresh);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Drops the docking subscriptions and the visibility-bound subscriptions only when called
        /// with disposing true. _Disposed is set either way and the base Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Disposed == false)
            {
                if (disposing == true)
                {
                    EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                    EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
                    // UnsubscribeFromEvents also calls ResetSecondaryViews, which clears the pool
                    // when it is per repository or project.
                    UnsubscribeFromEvents();
                }
            }
            _Disposed = true;
            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Must be assigned before ViewVisible or Reset is used, because both dereference it
        /// without a null check.
        /// </summary>
        public INFFilePoolView View { get; set; }

        /// <summary>
        /// Visibility is read from the view itself, not stored. The setter does nothing when the
        /// view is already in the requested state, so the property-changed notification fires only
        /// on a real change.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                return !View.Hidden();
            }
            set
            {
                if (!View.Hidden() != value)
                {
                    if (value == true)
                    {
                        View.Show();
                        // Subscribing first matters: SubscribeToEvents calls ResetSecondaryViews,
                        // which clears the rows in per-project mode, and the refresh below must
                        // come after that clear.
                        SubscribeToEvents();
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                        {
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.ForceDocumentListLoad = true;
                            // Global pool (setting false) not yet loaded → Refresh. Otherwise →
                            // ProjectActivated, which refreshes only in per-project mode. Example:
                            // a global pool that is already enabled keeps its rows, because
                            // ProjectActivated does nothing when the setting is false.
                            if (IsEnabled == false && SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == false)
                            {
                                Refresh();
                            }
                            else
                            {
                                ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
                            }
                        }
                        else if (IsEnabled == false && SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == false)
                        {
                            Refresh();
                        }
                    }
                    else
                    {
                        // Unsubscribing clears a per-project pool through ResetSecondaryViews
                        // before the view is hidden; a global pool keeps its rows across hide and
                        // show.
                        UnsubscribeFromEvents();
                        View.Hide();
                    }
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }

        /// <summary>
        /// Bound header text; every assignment raises the change notification, even when the value
        /// is the same.
        /// </summary>
        public string HeaderText
        {
            get { return _HeaderText; }
            set
            {
                _HeaderText = value;
                RaisePropertyChanged("HeaderText");
            }
        }

        public INFProjectController ProjectController { get; private set; }

        public bool SortingAllowed { get; set; }

        public bool SingleSortingPrevent { get; set; }

        public bool SelectionEvents { get; set; }

        /// <summary>
        /// The getter returns the field as is. The setter acts only when selection events are on,
        /// no setter call is already running, and the value differs. So Reset's null assignment is
        /// dropped while Refresh has SelectionEvents switched off.
        /// </summary>
        public NFFilePoolRowViewModel SelectedFileRow
        {
            get
            {
                if (_SelectedFileRow != null) return _SelectedFileRow;
                return null;
            }
            set
            {
                if (SelectionEvents == true && _IgnoreFocusedRowEvent == false && value != _SelectedFileRow)
                {
                    _IgnoreFocusedRowEvent = true;
                    try
                    {
                        _SelectedFileRow = value;
                        RaisePropertyChanged("SelectedFileRow");
                        // Command states are re-evaluated only when a row is focused; clearing the
                        // focus leaves the previous enable states until the next
                        // UpdateCommandStates.
                        if (_SelectedFileRow != null)
                        {
                            UpdateCommandStates();
                        }
                        _IgnoreFocusedRowEvent = false;
                    }
                    catch (Exception)
                    {
                        _IgnoreFocusedRowEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Multi-selection filled by the view. The attach, export, zip and delete commands iterate
        /// it, and their predicates inspect its count and parents.
        /// </summary>
        public NFObservableCollection<NFFilePoolRowViewModel> SelectedRows { get; set; }

        /// <summary>
        /// Refresh and the watcher-driven row methods change this collection in place. The setter
        /// is for replacing the whole instance and raises the notification itself.
        /// </summary>
        public NFObservableCollection<NFFilePoolRowViewModel> RootFileRows
        {
            get { return _RootFileRows; }
            set
            {
                _RootFileRows = value;
                RaisePropertyChanged("RootFileRows");
            }
        }

        /// <summary>
        /// Root of the displayed tree. Refresh sets it to empty first and fills it only when a
        /// location can be determined. CopyFoldersAndFiles and the drop handlers use it as the
        /// target when no row is given.
        /// </summary>
        public string FilePoolPath { get; set; }

        /// <summary>
        /// When true, the next Reset writes the view's current table layout to disk instead of
        /// loading the saved one, and then clears the flag.
        /// </summary>
        public bool TableLayoutChanged { get; set; }

        public FileSystemWatcher FileWatcher { get { return _FileWatcher; } }
        #endregion

        #region Commands

        public ICommand AddDocumentsCommand { get; private set; }
        public ICommand OpenDocumentCommand { get; private set; }
        public ICommand ViewDocumentCommand { get; private set; }
        public ICommand InsertCommand { get; private set; }
        public ICommand AttachViaDialogCommand { get; private set; }
        public ICommand AttachToStructureCommand { get; private set; }
        public ICommand AttachToListCommand { get; private set; }
        public ICommand MoveAndAttachViaDialogCommand { get; private set; }
        public ICommand MoveAndAttachToStructureCommand { get; private set; }
        public ICommand MoveAndAttachToListCommand { get; private set; }
        public ICommand ExportDocumentsCommand { get; private set; }
        public ICommand ExportToZipCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }

        /// <summary>
        /// The separator and menu flags mirror the command predicates. UpdateCommandStates raises
        /// their change notifications, so bound menus re-query them together with the commands.
        /// </summary>
        public bool ShowSeparator0 { get { return CanAddDocuments(); } }
        public bool ShowSeparator1 { get { return CanViewDocument() || CanOpenDocument(); } }
        public bool ShowSeparator2 { get { return CanInsert(); } }
        public bool ShowSeparator3 { get { return ShowAttachMenu1 || ShowAttachMenu2; } }
        public bool ShowSeparator4 { get { return CanExportDocuments() || CanExportToZip(); } }
        public bool ShowSeparator5 { get { return CanDelete(); } }

        /// <summary>
        /// ShowAttachMenu1 and ShowAttachMenu2 evaluate the same three predicates, so they are
        /// always equal.
        /// </summary>
        public bool ShowAttachMenu1 { get { return CanAttachViaDialog() || CanAttachToStructure() || CanAttachToList(); } }
        public bool ShowAttachMenu2 { get { return CanAttachViaDialog() || CanAttachToStructure() || CanAttachToList(); } }
        #endregion

        #region Command Implementations
        /// <summary>
        /// Lets the user pick several files and copies them into the pool. The dialog starts in the
        /// last used folder; if that folder no longer exists, it starts in the Personal folder.
        /// </summary>
        void OnAddDocuments()
        {
            string initialDirectory = SystemService.GetStringSetting("AddDocumentPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (ZlpIOHelper.DirectoryExists(initialDirectory) == false)
            {
                initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            var openDialog = new System.Windows.Forms.OpenFileDialog()
                {
                    Multiselect = true,
                    Title = Strings.NFFilePoolViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_,
                    InitialDirectory = initialDirectory,
                    RestoreDirectory = true
                };
            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // Passes the focused row's parent row, so the copy lands beside the focused entry.
                // Example: focused pool\A\x.pdf → parent row A → the files are copied into pool\A.
                // A focused top-level row has a null Parent → copied into FilePoolPath.
                CopyFoldersAndFiles(openDialog.FileNames, SelectedFileRow != null ? SelectedFileRow.Parent : null);
                // Remembers the folder of the first chosen file for the next dialog.
                // CopyFoldersAndFiles has already run Refresh by this point.
                SystemService.SaveSetting("AddDocumentPath", new ZlpFileInfo(openDialog.FileNames[0]).DirectoryName);
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// Adding needs a loaded pool (IsEnabled) and is blocked in reader mode.
        /// </summary>
        bool CanAddDocuments()
        {
            return IsEnabled && InfrastructureClientService.ReaderMode == false;
        }

        /// <summary>
        /// Describes the focused file as an attachment and publishes it to open the attachment
        /// dialog. Nothing is attached here; the dialog's owner acts on the published info.
        /// </summary>
        void OnAttachViaDialog()
        {
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            ZlpFileInfo fInfo = new ZlpFileInfo(SelectedFileRow.FullName);
            fInfo.Refresh();
            string SourceType = fInfo.Extension;
            string TargetTitle = "";
            string TargetComment = "";
            DateTime? ReferenceDate = null;
            // Reference date: with AutoDateTimeForDocuments on, "Now" and any unknown value give
            // the current time, and "LastAccess" (the default) gives the file's LastWriteTime.
            // With the setting off, the date stays null unless ExpandMailMessageFile fills it.
            if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
            {
                switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                {
                    case "Now" :
                        ReferenceDate = DateTime.Now;
                        break;
                    case "LastAccess":
                        ReferenceDate = fInfo.LastWriteTime;
                        break;
                    default :
                        ReferenceDate = DateTime.Now;
                        break;
                }
            }
            // ExpandMailMessageFile can overwrite the source type, date, title and comment through
            // its ref parameters. A non-blank return value becomes the SourceUri and sets
            // DeleteSourceAfterAttach.
            var ExpandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(SelectedFileRow.FullName, ref SourceType, ref ReferenceDate, ref TargetTitle, ref TargetComment);
            // A title beginning with "~~~" loses that prefix, e.g. "~~~Offer" becomes "Offer"; a
            // blank title falls back to the file name below.
            if (TargetTitle.StartsWith("~~~") == true)
            {
                TargetTitle = TargetTitle.Substring("~~~".Length);
            }
            // Dereferences ActiveOpenStructureItemViewModel, which CanAttachViaDialog guarantees
            // is non-null. The annotation is read-only only for a source type of ".msg", compared
            // case-insensitively.
            var attachment = new NFExtendedAttachmentInfo()
            {
                EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                SourceUri = string.IsNullOrWhiteSpace(ExpandedQueueItem) ? fInfo.FullName : ExpandedQueueItem,
                SourceType = SourceType,
                Title = string.IsNullOrWhiteSpace(TargetTitle) ? fInfo.Name : TargetTitle,
                ReferenceDate = ReferenceDate,
                AnnotationText = TargetComment,
                AnnotationIsReadOnly = (SourceType.ToLower()==".msg" ? true : false),
                DeleteSourceAfterAttach = !string.IsNullOrWhiteSpace(ExpandedQueueItem)
            };
            // With no controller registered, or failed upload prerequisites, nothing is published
            // and the user gets no dialog from this method.
            if (attachmentController != null &&
                attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
            {
                EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(attachment);
            }
        }

        /// <summary>
        /// Same as OnAttachViaDialog, but the attachment is always marked for source deletion, and
        /// an expanded mail file's original is deleted here. Any locked selected file cancels the
        /// whole command after an error box.
        /// </summary>
        void OnMoveAndAttachViaDialog()
        {
            //** exklusive Zugriffe vorhanden? dann öffnet keine Dokumente!
            bool anyFileLocked = false;
            // The lock test covers every selected file row, although only the focused row is
            // attached afterwards; folder rows are not tested.
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    if (NFSystemTools.IsFileLocked(row.FullName) == true)
                    {
                        anyFileLocked = true;
                    }
                }
            }
            if (anyFileLocked == true)
            {
                InfrastructureClientService.ShowMessageBox(Strings._56FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA, Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                return;
            }
            // CanAttachViaDialog allows exactly one non-folder row, so SelectedFileRow and
            // SelectedRows[0] are expected to be the same entry here.
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            ZlpFileInfo fInfo = new ZlpFileInfo(SelectedFileRow.FullName);
            fInfo.Refresh();
            string SourceType = fInfo.Extension;
            string TargetTitle = "";
            string TargetComment = "";
            DateTime? ReferenceDate = null;
            if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
            {
                switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                {
                    case "Now" :
                        ReferenceDate = DateTime.Now;
                        break;
                    case "LastAccess":
                        ReferenceDate = fInfo.LastWriteTime;
                        break;
                    default :
                        ReferenceDate = DateTime.Now;
                        break;
                }
            }
            string ExpandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(SelectedFileRow.FullName, ref SourceType, ref ReferenceDate, ref TargetTitle, ref TargetComment);
            if (TargetTitle.StartsWith("~~~") == true)
            {
                TargetTitle = TargetTitle.Substring("~~~".Length);
            }
            var attachment = new NFExtendedAttachmentInfo()
            {
                EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                SourceUri = string.IsNullOrWhiteSpace(ExpandedQueueItem) == true ? fInfo.FullName : ExpandedQueueItem,
                SourceType = SourceType,
                Title = string.IsNullOrWhiteSpace(TargetTitle) == true ? fInfo.Name : TargetTitle,
                ReferenceDate = ReferenceDate,
                AnnotationText = TargetComment,
                AnnotationIsReadOnly = (SourceType.ToLower() == ".msg" ? true : false),
                DeleteSourceAfterAttach = true
            };
            //** Ablageort Dokumentendatei löschen
            try
            {
                // The original is deleted only when expansion produced a separate item. Deletion
                // errors are swallowed, and the deletion happens before the prerequisite check
                // below.
                if (string.IsNullOrWhiteSpace(ExpandedQueueItem) == false)
                    ZlpIOHelper.DeleteFile(fInfo.FullName);
            }
            catch {}
            if (attachmentController != null &&
                attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
            {
                EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(attachment);
            }
        }

        /// <summary>
        /// Requires the license flag, no open attachment dialog, an editable active structure item,
        /// and exactly one selected row that is not a folder. For example, two selected files
        /// return false.
        /// </summary>
        bool CanAttachViaDialog()
        {
            if (InfrastructureClientService.LicenseManager == false) return false;
            if (InfrastructureClientService.AttachmentDialogIsActive == true) return false;
            return InfrastructureClientService.ActiveOpenStructureItemViewModel != null &&
                InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable == true &&
                SelectedRows.Count == 1 &&
                SelectedRows[0].IsExpandable == false;
        }

        /// <summary>
        /// Attaches every selected file silently under the chosen structure nodes as structure
        /// nodes. Parents are the selected tree nodes. If none are selected, the first child of the
        /// first root node is used; if that is missing too, the list is empty.
        /// </summary>
        void OnAttachToStructure()
        {
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            List<Infrastructure.NFExtendedAttachmentInfo> attachments = new List<Infrastructure.NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> TheParents = new List<NFTreeNodeViewModel>();
            // Dereferences ActiveOpenProjectStructureViewModel without a null check, so a project
            // structure view must be open.
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any() == true)
            {
                TheParents.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any() == true && 
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any() == true)
            {
                // All attachments built below share this one parent list instance.
                TheParents = new List<NFTreeNodeViewModel>() {InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children[0]};
            }

            // Folder rows are skipped and their contents are not descended into, so selecting only
            // folders publishes nothing.
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    ZlpFileInfo fInfo = new ZlpFileInfo(row.FullName);
                    fInfo.Refresh();
                    string SourceType = fInfo.Extension;
                    string TargetTitle = "";
                    string TargetComment = "";
                    DateTime? ReferenceDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now" :
                                ReferenceDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                ReferenceDate = fInfo.LastWriteTime;
                                break;
                            default :
                                ReferenceDate = DateTime.Now;
                                break;
                        }
                    }
                    // Unlike the dialog variants, this path keeps a "~~~" prefix on the title.
                    var ExpandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(row.FullName, ref SourceType, ref ReferenceDate, ref TargetTitle, ref TargetComment);
                    var attachment = new NFExtendedAttachmentInfo()
                    {
                        EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                        SourceUri = string.IsNullOrWhiteSpace(ExpandedQueueItem) ? fInfo.FullName : ExpandedQueueItem,
                        SourceType = SourceType,
                        Title = string.IsNullOrWhiteSpace(TargetTitle) ? fInfo.Name : TargetTitle,
                        ReferenceDate = ReferenceDate,
                        AnnotationText = TargetComment,
                        AnnotationIsReadOnly = (SourceType.ToLower() == ".msg" ? true : false),
                        ParentTreeNodes = TheParents,
                        AttachAsStructureNode = true,
                        DeleteSourceAfterAttach = !string.IsNullOrWhiteSpace(ExpandedQueueItem)
                    };
                    if (attachmentController != null &&
                        attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
                    {
                        attachments.Add(attachment);
                    }
                }
            }
            // The silent multi-attach event goes out once with the whole batch, and only if at
            // least one file passed CheckUploadPrerequisits.
            if (attachments.Any() == true)
            {
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(attachments);
            }
        }

        /// <summary>
        /// Move variant of OnAttachToStructure. It aborts on any locked file, marks every
        /// attachment for source deletion, and deletes the originals of expanded mail files itself
        /// after the batch has been built.
        /// </summary>
        void OnMoveAndAttachToStructure()
        {
            //** exklusive Zugriffe vorhanden? dann öffnet keine Dokumente!
            bool anyFileLocked = false;
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    if (NFSystemTools.IsFileLocked(row.FullName) == true)
                    {
                        anyFileLocked = true;
                    }
                }
            }
            if (anyFileLocked == true)
            {
                InfrastructureClientService.ShowMessageBox(Strings._56FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA, Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                return;
            }
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            List<NFExtendedAttachmentInfo> attachments = new List<NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> TheParents = new List<NFTreeNodeViewModel>();
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any() == true)
            {
                TheParents.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any() == true && 
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any() == true)
            {
                TheParents = new List<NFTreeNodeViewModel>() {InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children[0]};
            }
            // Deletions are collected and done only after all attachments are built, so no file is
            // removed while later rows still read their files.
            List<string> filenamesToDelete = new List<string>();
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    ZlpFileInfo fInfo = new ZlpFileInfo(row.FullName);
                    fInfo.Refresh();
                    string sourceType = fInfo.Extension;
                    string targetTitle = "";
                    string targetComment = "";
                    DateTime? referenceDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now" :
                                referenceDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                referenceDate = fInfo.LastWriteTime;
                                break;
                            default :
                                referenceDate = DateTime.Now;
                                break;
                        }
                    }
                    var expandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(row.FullName, ref sourceType, ref referenceDate, ref targetTitle, ref targetComment);
                    var attachment = new NFExtendedAttachmentInfo()
                    {
                        EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                        SourceUri = string.IsNullOrWhiteSpace(expandedQueueItem) ? fInfo.FullName : expandedQueueItem,
                        SourceType = sourceType,
                        Title = string.IsNullOrWhiteSpace(targetTitle) ? fInfo.Name : targetTitle,
                        ReferenceDate = referenceDate,
                        AnnotationText = targetComment,
                        AnnotationIsReadOnly = (sourceType.ToLower() == ".msg" ? true : false),
                        ParentTreeNodes = TheParents,
                        AttachAsStructureNode = true,
                        DeleteSourceAfterAttach = true
                    };
                    //** ggf. Merken, dass Datei gelöscht werden soll
                    if (string.IsNullOrWhiteSpace(expandedQueueItem) == false)
                    {
                        filenamesToDelete.Add(fInfo.FullName);
                    }
                    if (attachmentController != null &&
                        attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
                    {
                        attachments.Add(attachment);
                    }
                }
            }
            // The watcher is switched off so the deletions, and the later removal of sources by
            // the attach process, do not trigger row updates one by one. If the batch is
            // published, it stays off until AttachmentProcessFinished sees it off and runs
            // Refresh, which re-arms it.
            _FileWatcher.EnableRaisingEvents = false;
            foreach (var fileName in filenamesToDelete)
            {
                try
                {
                    ZlpIOHelper.DeleteFile(fileName);
                }
                catch
                {}
            }
            if (attachments.Any() == true)
            {
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(attachments);
            }
            else
            {
                // With nothing published, no finish event will come to re-arm the watcher, so it
                // is re-armed here; the deleted originals' rows are not removed in this case.
                _FileWatcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Looser than CanAttachViaDialog: any number of selected rows, including folders, and no
        /// check for an open attachment dialog. Rows that are folders are skipped when the command
        /// runs.
        /// </summary>
        bool CanAttachToStructure()
        {
            if (InfrastructureClientService.LicenseManager == false) return false;
            return InfrastructureClientService.ActiveOpenStructureItemViewModel != null &&
                InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable == true &&
                SelectedRows.Count > 0;
        }

        /// <summary>
        /// Same as OnAttachToStructure but with AttachAsStructureNode false, so the files are
        /// attached as list entries of the chosen nodes.
        /// </summary>
        void OnAttachToList()
        {
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            List<NFExtendedAttachmentInfo> attachments = new List<NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> TheParents = new List<NFTreeNodeViewModel>();
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any() == true)
            {
                TheParents.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any() == true && 
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any() == true)
            {
                TheParents = new List<NFTreeNodeViewModel>() {InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children[0]};
            }

            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    ZlpFileInfo fInfo = new ZlpFileInfo(row.FullName);
                    fInfo.Refresh();
                    string SourceType = fInfo.Extension;
                    string TargetTitle = "";
                    string TargetComment = "";
                    DateTime? ReferenceDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now" :
                                ReferenceDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                ReferenceDate = fInfo.LastWriteTime;
                                break;
                            default :
                                ReferenceDate = DateTime.Now;
                                break;
                        }
                    }
                    var ExpandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(row.FullName, ref SourceType, ref ReferenceDate, ref TargetTitle, ref TargetComment);
                    var attachment = new NFExtendedAttachmentInfo()
                    {
                        EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                        SourceUri = string.IsNullOrWhiteSpace(ExpandedQueueItem) ? fInfo.FullName : ExpandedQueueItem,
                        SourceType = SourceType,
                        Title = string.IsNullOrWhiteSpace(TargetTitle) ? fInfo.Name : TargetTitle,
                        ReferenceDate = ReferenceDate,
                        AnnotationText = TargetComment,
                        AnnotationIsReadOnly = (SourceType.ToLower() == ".msg" ? true : false),
                        ParentTreeNodes = TheParents,
                        AttachAsStructureNode = false,
                        DeleteSourceAfterAttach = !string.IsNullOrWhiteSpace(ExpandedQueueItem)
                    };
                    if (attachmentController != null &&
                        attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
                    {
                        attachments.Add(attachment);
                    }
                }
            }
            if (attachments.Any() == true)
            {
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(attachments);
            }
        }

        /// <summary>
        /// Move variant of OnAttachToList, with the same lock check, deferred deletion of expanded
        /// originals, and the same hand-off of watcher re-arming to AttachmentProcessFinished.
        /// </summary>
        void OnMoveAndAttachToList()
        {
            //** exklusive Zugriffe vorhanden? dann öffnet keine Dokumente!
            bool anyFileLocked = false;
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    if (NFSystemTools.IsFileLocked(row.FullName) == true)
                    {
                        anyFileLocked = true;
                    }
                }
            }
            if (anyFileLocked == true)
            {
                InfrastructureClientService.ShowMessageBox(Strings._56FF8B8E_0ABF_4ECA_B4D6_CC70CFF8AFBA, Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                return;
            }
            var attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
            List<NFExtendedAttachmentInfo> attachments = new List<NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> TheParents = new List<NFTreeNodeViewModel>();
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any() == true)
            {
                TheParents.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any() == true && 
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any() == true)
            {
                TheParents = new List<NFTreeNodeViewModel>() {InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children[0]};
            }
            List<string> filenamesToDelete = new List<string>();
            foreach (var row in SelectedRows)
            {
                if (row.IsExpandable == false)
                {
                    ZlpFileInfo fInfo = new ZlpFileInfo(row.FullName);
                    fInfo.Refresh();
                    string sourceType = fInfo.Extension;
                    string targetTitle = "";
                    string targetComment = "";
                    DateTime? referenceDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true) == true)
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now" :
                                referenceDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                referenceDate = fInfo.LastWriteTime;
                                break;
                            default :
                                referenceDate = DateTime.Now;
                                break;
                        }
                    }
                    var ExpandedQueueItem = InfrastructureClientService.ExpandMailMessageFile(row.FullName, ref sourceType, ref referenceDate, ref targetTitle, ref targetComment);
                    var attachment = new NFExtendedAttachmentInfo()
                    {
                        EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                        SourceUri = string.IsNullOrWhiteSpace(ExpandedQueueItem) ? fInfo.FullName : ExpandedQueueItem,
                        SourceType = sourceType,
                        Title = string.IsNullOrWhiteSpace(targetTitle) ? fInfo.Name : targetTitle,
                        ReferenceDate = referenceDate,
                        AnnotationText = targetComment,
                        AnnotationIsReadOnly = (sourceType.ToLower() == ".msg" ? true : false),
                        ParentTreeNodes = TheParents,
                        AttachAsStructureNode = false,
                        DeleteSourceAfterAttach = true
                    };
                    //** ggf. Merken, dass Datei gelöscht werden soll
                    if (string.IsNullOrWhiteSpace(ExpandedQueueItem) == false)
                    {
                        filenamesToDelete.Add(fInfo.FullName);
                    }
                    if (attachmentController != null &&
                        attachmentController.CheckUploadPrerequisits(fInfo, attachment) == true)
                    {
                        attachments.Add(attachment);
                    }
                }
            }
            _FileWatcher.EnableRaisingEvents = false;
            foreach (var fileName in filenamesToDelete)
            {
                try
                {
                    ZlpIOHelper.DeleteFile(fileName);
                }
                catch
                {}
            }
            if (attachments.Any() == true)
            {
                EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(attachments);
            }
            else
            {
                _FileWatcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// No license check here. The selected tree node must be a NFStructureNodeNodeViewModel
        /// whose node LogicalType is one of four NFLogicalType values, and at least one row must be
        /// selected. GetNode is called again for each comparison.
        /// </summary>
        bool CanAttachToList()
        {
            return InfrastructureClientService.ActiveOpenStructureItemViewModel != null &&
                InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable == true &&
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel is NFStructureNodeNodeViewModel &&
                SelectedRows.Count > 0 &&
                (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFLogicalType.NFPositionGroup ||
                 InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFLogicalType.NFGuideline01  ||
                 InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFLogicalType.NFAufgabe ||
                 InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFLogicalType.NFSprechtag);
        }

        /// <summary>
        /// Copies the selected entries into a folder the user picks. On OS major version 6 or
        /// higher it uses the API code pack folder picker; on older versions it uses the WinForms
        /// folder browser. Cancelling either dialog returns before anything is copied.
        /// </summary>
        void OnExportDocuments()
        {
            string exportFolder = "";
            if (Environment.OSVersion.Version.Major >= 6)
            {
                var exportFileExplorer = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog()
                {
                    Title = Strings.NFFilePoolViewModel_OnExportDocuments_Export_Verzeichnis,
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };
                if (exportFileExplorer.ShowDialog() != Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok) return;
                exportFolder = exportFileExplorer.FileName;
            }
            else
            {
                var exportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog()
                {
                    Description = Strings.NFFilePoolViewModel_OnExportDocuments_Export_Verzeichnis,
                    ShowNewFolderButton = true
                };
                if (exportFolderBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                exportFolder = exportFolderBrowser.SelectedPath;
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Rows whose path is neither an existing file nor an existing directory are skipped
            // silently.
            foreach (var row in SelectedRows)
            {
                if (ZlpIOHelper.FileExists(row.FullName) == true)
                {
                    // CopyFile and CopyFolder return false only when the user presses Cancel in an
                    // overwrite prompt; that stops the remaining rows. Copy errors are shown and
                    // the loop continues.
                    if (CopyFile(row.FullName, exportFolder) == false)
                    {
                        break;
                    }
                }
                else if (ZlpIOHelper.DirectoryExists(row.FullName) == true)
                {
                    if (CopyFolder(row.FullName, exportFolder) == false)
                    {
                        break;
                    }
                }
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// True only for a non-empty selection whose rows all share the same Parent reference.
        /// Example: pool\A\x and pool\B\y have different parents → false; two top-level rows both
        /// have a null parent → true.
        /// </summary>
        bool CanExportDocuments()
        {
            if (SelectedRows.Any() == true)
            {
                var firstParent = SelectedRows[0].Parent;
                foreach (var row in SelectedRows)
                {
                    if (row.Parent != firstParent)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the selection into the temp directory, zips those staged copies, and then deletes
        /// them. Staging goes through CopyFile and CopyFolder, so the same overwrite prompts and
        /// Cancel rule apply.
        /// </summary>
        void OnExportToZip()
        {
            if (SelectedRows.Count == 0) return;
            var exportDialog = new System.Windows.Forms.SaveFileDialog()
                {
                     Title = Strings.NFFilePoolViewModel_OnExportToZip_Exportdatei__ZIP_,
                     InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                     Filter = @"ZIP (*.zip)|*.zip",
                     FilterIndex = 1,
                     RestoreDirectory = true,
                     OverwritePrompt = true,
                };
            if (exportDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            List<string> exportedFiles = new List<string>();
            List<string> exportedFolders = new List<string>();
            string tempPath = ZlpPathHelper.GetTempDirectoryPath();
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Pauses the repository's own file watcher during the export; the finally block
                // re-enables it even when zipping throws. Requires an active structure item,
                // because its engine and repository are dereferenced here and in the finally
                // block.
                RepositoryService.EnableFileWatcher(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);
                using (Ionic.Zip.ZipFile zipFile=new Ionic.Zip.ZipFile(Encoding.UTF8))
                {
                    // Zip64 extensions are written only when sizes or entry counts need them.
                    zipFile.UseZip64WhenSaving = Ionic.Zip.Zip64Option.AsNecessary;
                    zipFile.ParallelDeflateThreshold = -1; //** wegen Exception, die bei manchen Dateien in PDF-Dateien auftritt, die aber per Handling durch die Zielanwendung behandelt werden
                    // Both buffers are set to 1,000,000 bytes.
                    zipFile.BufferSize= 1000000;
                    zipFile.CodecBufferSize = 1000000;
                    foreach (var row in SelectedRows)
                    {
                        if (ZlpIOHelper.FileExists(row.FullName) == true)
                        {
                            if (CopyFile(row.FullName, tempPath) == false)
                            {
                                break;
                            }
                            // The staged path is rebuilt from the row name. If the user answered
                            // No to overwriting an existing temp file, that existing file is what
                            // gets added.
                            string tempFile = ZlpPathHelper.Combine(tempPath, row.Name);
                            if (ZlpIOHelper.FileExists(tempFile) == true)
                            {
                                zipFile.AddFile(tempFile, "");
                                exportedFiles.Add(tempFile);
                            }
                        }
                        else if (ZlpIOHelper.DirectoryExists(row.FullName) == true)
                        {
                            if (CopyFolder(row.FullName, tempPath) == false)
                            {
                                break;
                            }
                            string tempFolder = ZlpPathHelper.Combine(tempPath, row.Name);
                            if (ZlpIOHelper.DirectoryExists(tempFolder) == true)
                            {
                                // Staged folders keep their own name inside the archive, while
                                // staged files go to the archive root ("").
                                zipFile.AddDirectory(tempFolder, row.Name);
                                exportedFolders.Add(tempFolder);
                            }
                        }
                    }
                    zipFile.Save(exportDialog.FileName);
                }
                //** temporäre Dateien löschen
                foreach (var filename in exportedFiles)
                {
                    ZlpIOHelper.DeleteFile(filename);
                }
                foreach (var directory in exportedFolders)
                {
                    ZlpIOHelper.DeleteDirectory(directory, true);
                }
            }
            finally
            {
                RepositoryService.EnableFileWatcher(InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Same rule as CanExportDocuments: a non-empty selection with one common parent.
        /// </summary>
        bool CanExportToZip()
        {
            if (SelectedRows.Any() == true)
            {
                var firstParent = SelectedRows[0].Parent;
                foreach (var row in SelectedRows)
                {
                    if (row.Parent != firstParent)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks once for the whole selection, with the name for one row or the count for several;
        /// Yes is the default button. Then it deletes each file, or each folder recursively.
        /// </summary>
        void OnDelete()
        {
            string confirmationText = "";
            if (SelectedRows.Count == 1)
            {
                confirmationText = string.Format(Strings.NFFilePoolViewModel_OnDelete_Möchten_Sie_das_Element___0___löschen_, SelectedRows[0].Name);
            }
            else
            {
                confirmationText = string.Format(Strings.NFFilePoolViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Elemente_löschen_, SelectedRows.Count);
            }
            if (InfrastructureClientService.ShowMessageBox(confirmationText, Strings.NFFilePoolViewModel_OnDelete_Löschbestätigung, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.Yes) == NFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                List<NFFilePoolRowViewModel> notDeletedRows = new List<NFFilePoolRowViewModel>();
                string lastError = "";
                // Iterating over a copy keeps the loop safe if SelectedRows changes while files
                // are being deleted.
                foreach (var row in SelectedRows.ToList())
                {
                    try
                    {
                        if (ZlpIOHelper.FileExists(row.FullName) == true)
                        {
                            ZlpIOHelper.DeleteFile(row.FullName);
                        }
                        else if (ZlpIOHelper.DirectoryExists(row.FullName) == true)
                        {
                            ZlpIOHelper.DeleteDirectory(row.FullName, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failing row is listed, but only the message of the last failure is
                        // kept for the report.
                        notDeletedRows.Add(row);
                        lastError = ex.Message;
                    }
                }

                Mouse.OverrideCursor = null;
                // The report goes both to the protocol event and to an error box. Successfully
                // deleted entries leave the tree through the watcher's Deleted events.
                if (notDeletedRows.Any() == true)
                {
                    string errorList = Strings.NFFilePoolViewModel_OnDelete_Folgende_Elemente_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_;
                    errorList += Environment.NewLine;
                    errorList += Environment.NewLine;
                    foreach (var row in notDeletedRows)
                    {
                        errorList += row.FullName;
                        errorList += Environment.NewLine;
                    }
                    errorList += Environment.NewLine;
                    errorList += Environment.NewLine;
                    errorList += string.Format(Strings.NFFilePoolViewModel_OnDelete_Fehlermeldung___0_, lastError);
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errorList);
                    InfrastructureClientService.ShowMessageBox(errorList, Strings.NFFilePoolViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Requires a non-empty selection with one common parent and no reader mode.
        /// </summary>
        bool CanDelete()
        {
            if (SelectedRows.Any() == true)
            {
                var firstParent = SelectedRows[0].Parent;
                foreach (var row in SelectedRows)
                {
                    if (row.Parent != firstParent)
                    {
                        return false;
                    }
                }
                return InfrastructureClientService.ReaderMode == false;
            }
            return false;
        }

        /// <summary>
        /// Bound to RefreshCommand; rebuilds the whole tree through Refresh.
        /// </summary>
        void OnRefresh()
        {
            Refresh();
        }

        /// <summary>
        /// Refresh can run only after an earlier Refresh has loaded a pool; Reset sets IsEnabled
        /// false again.
        /// </summary>
        bool CanRefresh()
        {
            return IsEnabled == true;
        }

        /// <summary>
        /// Builds rows depth-first: all subfolders first, each filled right away by recursion, then
        /// the files of the same folder. Example: a pool with folder A holding a.txt, plus
        /// ~lock.docx and b.pdf, gives rows A (with child a.txt) and b.pdf.
        /// </summary>
        void AddRowsRecursive(string ParentFolder, NFFilePoolRowViewModel ParentRow = null)
        {
            if (ParentFolder == null)
            {
                return;
            }
            try
            {
                // Only direct subfolders are listed; deeper levels come from the recursive call on
                // each one.
                var folders = ZlpIOHelper.GetDirectories(ParentFolder, "*", SearchOption.TopDirectoryOnly).ToList();
                foreach (var folder in folders)
                {
                    ZlpDirectoryInfo dInfo = null;
                    try
                    {
                        dInfo = new ZlpDirectoryInfo(folder);
                        dInfo.Refresh();
                    }
                    catch (Exception)
                    {
                        // An entry whose info cannot be read is skipped, so one bad entry does not
                        // abort its siblings.
                        continue;
                    }
                    NFFilePoolRowViewModel row = new NFFilePoolRowViewModel(this, ParentRow, dInfo);
                    if (ParentRow != null)
                    {
                        ParentRow.Children.Add(row);
                    }
                    else
                    {
                        RootFileRows.Add(row);
                    }
                    AddRowsRecursive(dInfo.FullName, row);
                }
                var files = ZlpIOHelper.GetFiles(ParentFolder, "*.*", SearchOption.TopDirectoryOnly).ToList();
                foreach (var file in files)
                {
                    ZlpFileInfo fInfo = null;
                    try
                    {
                        fInfo = new ZlpFileInfo(file);
                        fInfo.Refresh();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    // Files starting with "~" or ending in ".tmp" (any case) are hidden; folders
                    // are never filtered by name.
                    if (fInfo.Name.StartsWith("~") == false && fInfo.Extension.ToLower().Equals(".tmp") == false)
                    {
                        var row = new NFFilePoolRowViewModel(this, ParentRow, fInfo);
                        if (ParentRow != null)
                        {
                            ParentRow.Children.Add(row);
                        }
                        else
                        {
                            RootFileRows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any listing failure is written to the protocol and ends this level. Rows already
                // added stay in the tree.
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
            }
        }

        /// <summary>
        /// Adds a row for a folder created on disk. A parent equal to FilePoolPath
        /// (case-insensitive) gives a root row; otherwise the parent folder row is looked up. If no
        /// parent row is found, nothing is added. The collection change runs on the UI dispatcher
        /// because this is called from the watcher thread.
        /// </summary>
        void AddDirectory(ZlpDirectoryInfo DInfo)
        {
            if (DInfo.Parent != null)
            {
                if (DInfo.Parent.FullName.ToLower() == FilePoolPath.ToLower())
                {
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                        {
                            RootFileRows.Add(new NFFilePoolRowViewModel(this, null, DInfo));
                        });
                }
                else
                {
                    NFFilePoolRowViewModel ParentRow = GetParentRow(DInfo.Parent.FullName);
                    if (ParentRow != null)
                    {
                        InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                            {
                                ParentRow.Children.Add(new NFFilePoolRowViewModel(this, ParentRow, DInfo));
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row for a newly created file, with the same root-or-parent placement and
        /// dispatcher hand-off as AddDirectory; a file with no directory name is ignored.
        /// </summary>
        void CopyFile(ZlpFileInfo FInfo)
        {
            if (string.IsNullOrWhiteSpace(FInfo.DirectoryName) == false)
            {
                if (FInfo.DirectoryName.ToLower() == FilePoolPath.ToLower())
                {
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                        {
                            RootFileRows.Add(new NFFilePoolRowViewModel(this, null, FInfo));
                        });
                }
                else
                {
                    NFFilePoolRowViewModel ParentRow = GetParentRow(FInfo.DirectoryName);
                    if (ParentRow != null)
                    {
                        InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                        {
                            ParentRow.Children.Add(new NFFilePoolRowViewModel(this, ParentRow, FInfo));
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Finds the row by full path and refreshes it with the new file or folder info on the UI
        /// thread. Paths with no row are ignored.
        /// </summary>
        void UpdateFileOrDirectory(IZlpFileSystemInfo FInfo)
        {
            NFFilePoolRowViewModel FoundRow = FindRow(FInfo.FullName);
            if (FoundRow != null)
            {
                InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                    {
                        if (FInfo is ZlpDirectoryInfo)
                        {
                            FoundRow.Refresh(FInfo as ZlpDirectoryInfo);
                        }
                        else if (FInfo is ZlpFileInfo)
                        {
                            FoundRow.Refresh(FInfo as ZlpFileInfo);
                        }
                    });
            }
        }

        /// <summary>
        /// Removes the row from the root list or from its parent's Children, depending on where it
        /// hangs; a folder's child rows leave with it.
        /// </summary>
        void RemoveFileOrDirectory(IZlpFileSystemInfo FInfo)
        {
            NFFilePoolRowViewModel FoundRow = FindRow(FInfo.FullName);
            if (FoundRow != null)
            {
                if (FoundRow.Parent == null)
                {
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                    {
                        RootFileRows.Remove(FoundRow);
                    });
                }
                else
                {
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                    {
                        FoundRow.Parent.Children.Remove(FoundRow);
                    });
                }
            }
        }

        /// <summary>
        /// Finds the row under its old path and refreshes it with the new info. The row keeps its
        /// place in the tree, so a rename into another folder does not move it.
        /// </summary>
        void RenameFileOrDirectory(IZlpFileSystemInfo OldFInfo, IZlpFileSystemInfo NewFInfo)
        {
            NFFilePoolRowViewModel FoundRow = FindRow(OldFInfo.FullName);
            if (FoundRow != null)
            {
                InfrastructureClientService.GetUiDispatcher().BeginInvoke((Action)delegate()
                {
                    if (NewFInfo is ZlpDirectoryInfo)
                    {
                        FoundRow.Refresh(NewFInfo as ZlpDirectoryInfo);
                    }
                    else if (NewFInfo is ZlpFileInfo)
                    {
                        FoundRow.Refresh(NewFInfo as ZlpFileInfo);
                    }
                });
            }
        }

        /// <summary>
        /// Depth-first search over folder rows only, comparing full paths case-insensitively; it
        /// returns the first match or null. File rows are neither matched nor descended into.
        /// </summary>
        NFFilePoolRowViewModel GetParentRow(string ParentDirectoryName, NFFilePoolRowViewModel ParentRow = null)
        {
            if (ParentRow == null)
            {
                foreach (var row in RootFileRows)
                {
                    if (row.IsExpandable == true)
                    {
                        if (row.FullName.ToLower() == ParentDirectoryName.ToLower())
                        {
                            return row;
                        }
                        else
                        {
                            NFFilePoolRowViewModel foundRow = GetParentRow(ParentDirectoryName, row);
                            if (foundRow != null)
                                return foundRow;
                        }
                    }
                }
            }
            else
            {
                foreach (var row in ParentRow.Children)
                {
                    if (row.IsExpandable == true)
                    {
                        if (row.FullName.ToLower() == ParentDirectoryName.ToLower())
                        {
                            return row;
                        }
                        else
                        {
                            NFFilePoolRowViewModel foundRow = GetParentRow(ParentDirectoryName, row);
                            if (foundRow != null)
                                return foundRow;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search over all rows, files included, by case-insensitive full path. At the
        /// top level it checks each root row, then each child directly and through recursion.
        /// </summary>
        NFFilePoolRowViewModel FindRow(string FullName, NFFilePoolRowViewModel ParentRow = null)
        {
            if (ParentRow == null)
            {
                foreach (var row in RootFileRows)
                {
                    if (row.FullName.ToLower() == FullName.ToLower())
                    {
                        return row;
                    }
                    foreach (var row2 in row.Children)
                    {
                        if (row2.FullName.ToLower() == FullName.ToLower())
                        {
                            return row2;
                        }
                        var row2Found = FindRow(FullName, row2);
                        if (row2Found != null)
                        {
                            return row2Found;
                        }
                    }
                }
            }
            else
            {
                foreach (var row in ParentRow.Children)
                {
                    if (row.FullName.ToLower() == FullName.ToLower())
                    {
                        return row;
                    }
                    else
                    {
                        var rowFound = FindRow(FullName, row);
                        if (rowFound != null)
                        {
                            return rowFound;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. Process.Start on a path opens it with the
        /// associated application. WaitForInputIdle throws for processes without a message loop;
        /// the empty catch absorbs that along with start failures.
        /// </summary>
        private void OpenInStandardApplication_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string commandText = "";
            if (e.Argument != null)
            {
                commandText = e.Argument.ToString();
            }
            else
            {
                return;
            }
            try
            {
                var process = Process.Start(commandText);
                if (process != null)
                {
                    //** Warten, bis die Applikation nicht mehr idle ist
                    process.WaitForInputIdle();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Event Implementations
        /// <summary>
        /// Docking can show or hide the pane without using the ViewVisible setter. This
        /// re-announces the property and brings the subscriptions in line with the actual
        /// visibility. Only the "DocumentPane" tag counts.
        /// </summary>
        void DockingConfigLoaded(string Tag)
        {
            if (Tag == "DocumentPane")
            {
                RaisePropertyChanged("ViewVisible");
                if (ViewVisible == true)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Same synchronisation as DockingConfigLoaded, triggered when a pane is closed.
        /// </summary>
        void DockingPaneClosed(string Tag)
        {
            if (Tag == "DocumentPane")
            {
                RaisePropertyChanged("ViewVisible");
                if (ViewVisible == true)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Clears the pool only when it is per repository or project; a global pool keeps its rows.
        /// The argument is unused.
        /// </summary>
        void ResetSecondaryViews(object Obj)
        {
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                Reset();
            }
        }

        /// <summary>
        /// Ignores the activated item and refreshes only in per-project mode, because Refresh reads
        /// the active item from InfrastructureClientService itself.
        /// </summary>
        private void ProjectActivated(NFStructureItemViewModel OpenedStructureItemViewModel)
        {
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                Refresh();
            }
        }

        /// <summary>
        /// SaveSettings is empty here. Closing all projects clears a per-project pool, because no
        /// location is left to show.
        /// </summary>
        private void AllProjectsClosed(object Obj)
        {
            SaveSettings();
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                Reset();
            }
        }
        #endregion

        #region Event Implementations

        /// <summary>
        /// Undo and redo can change the editable state of the active item, which several attach
        /// predicates read.
        /// </summary>
        private void UndoRedoStateChanged(object Obj)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// When the shell is ready, a per-project pool starts empty until a project is activated,
        /// while a global pool is loaded at once.
        /// </summary>
        private void ShellReady(object Obj)
        {
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                Reset();
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// Re-applies the pool mode after the settings are confirmed, since the mode or the global
        /// path may have changed.
        /// </summary>
        private void SettingsOk(object Obj)
        {
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                {
                    ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
                }
                else
                {
                    Reset();
                }
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// CanAttachViaDialog depends on AttachmentDialogIsActive, so the commands are re-evaluated
        /// whenever the dialog opens or closes.
        /// </summary>
        private void AttachmentDialogShown(bool Shown)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// A disarmed watcher means a move command left it off, or Reset did. Refresh rebuilds the
        /// rows after the attach process has removed sources, and re-arms the watcher when a pool
        /// location is found.
        /// </summary>
        private void AttachmentProcessFinished(bool AsStructureNodes)
        {
            if (_FileWatcher.EnableRaisingEvents == false)
            {
                Refresh();
            }
        }
        #endregion

        #region Methods

        public void Initialize()
        {
        }

        /// <summary>
        /// First handles the table layout file in ApplicationData\Elvobex\Shell. A changed layout
        /// is saved; otherwise the saved layout is loaded. After that, all rows and the selection
        /// are cleared, the view model is disabled, the watcher is disarmed, and the command states
        /// are refreshed.
        /// </summary>
        public void Reset()
        {
            //** Tabelle neu initialisieren
            string lastTableLayout = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Elvobex\\Shell", "Nf7FilePoolTableLayout.dat");
            if (TableLayoutChanged == true)
            {
                using (Stream writer = new ZlpFileInfo(lastTableLayout).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(writer);
                }
            }
            else
            {
                if (ZlpIOHelper.FileExists(lastTableLayout) == true)
                {
                    using (Stream reader = new ZlpFileInfo(lastTableLayout).OpenRead())
                    {
                        try
                        {
                            View.LoadTableLayout(reader);
                        }
                        catch (Exception)
                        {
                            //** Wenn die gespeicherte Tabellenkonfiguration nicht mehr passt, die gespeicherte Benutzer-Definition löschen (z.B. wegen Update auf neue Version)
                            reader.Close();
                            // The reader is closed first so the file is no longer open when it is
                            // deleted. The next Reset then starts without a saved layout.
                            ZlpIOHelper.DeleteFile(lastTableLayout);
                        }
                    }
                }
            }
            // Cleared after saving so the next Reset loads the layout instead of writing it again.
            TableLayoutChanged = false;
            SelectedRows.Clear();
            SelectedFileRow = null;
            RootFileRows.Clear();
            IsEnabled = false;
            View.Reset();
            // Disarmed while the tree is empty, so watcher events cannot look up rows that no
            // longer exist.
            _FileWatcher.EnableRaisingEvents = false;
            UpdateCommandStates();
        }

        /// <summary>
        /// Rebuilds the tree in this order: selection events off, Reset, work out the location,
        /// create it if needed, fill the file type cache, add rows, selection events on, enable,
        /// arm the watcher. Each early return leaves the view model reset and disabled with
        /// selection events off.
        /// </summary>
        public void Refresh()
        {
            SelectionEvents = false;
            Reset();
            // Cleared first, so an early return leaves no stale location for the copy and drop
            // methods.
            FilePoolPath = "";
            if (SystemService.GetBoolSetting("FilePoolPerRepositoryOrProject", true) == true)
            {
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                {
                    // Per-project example: a project with FilesInFilesystem and an existing
                    // workspace W gets W\_Eingang. Otherwise the repository's FilePoolPath is used
                    // if it is not blank. Otherwise nothing is shown.
                    if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem == true && ZlpIOHelper.DirectoryExists(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath) == true)
                    {
                        FilePoolPath = ZlpPathHelper.Combine(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath, "_Eingang");
                    }
                    else if (string.IsNullOrWhiteSpace(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.FilePoolPath) == false)
                    {
                        FilePoolPath = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.FilePoolPath;
                    }
                    else return;
                }
                else return;
            }
            else
            {
                // Global mode reads FilePoolGlobalPath, defaulting to Elvobex\Eingang under the
                // Personal folder.
                FilePoolPath = SystemService.GetStringSetting("FilePoolGlobalPath", ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Elvobex\Eingang"));
            }
            try
            {
                //** automatisch erstellen, falls noch nicht vorhanden
                if (ZlpIOHelper.DirectoryExists(FilePoolPath) == false)
                {
                    // A location that cannot be created ends the refresh silently with the pool
                    // disabled.
                    ZlpIOHelper.CreateDirectory(FilePoolPath);
                }
            }
            catch {return;}
            //** FileTypeCache initialisieren, da bei Datei in der Box auf OSNFAttachment-Status zugegriffen wird, der erst anhand des FileTypeCaches bestimmt wird
            InfrastructureClientService.FillFileTypeCache(FilePoolPath);
            // Announces the empty list before AddRowsRecursive fills it, and again after filling,
            // so bindings see both states.
            RootFileRows.Clear();
            RaisePropertyChanged("RootFileRows");
            AddRowsRecursive(FilePoolPath);
            // Selection events are enabled only once the rows exist.
            SelectionEvents = true;
            RaisePropertyChanged("RootFileRows");

            IsEnabled = true;
            UpdateCommandStates();
            _FileWatcher.Path = FilePoolPath;
            _FileWatcher.IncludeSubdirectories = true;
            _FileWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite; // NotifyFilters.LastWrite is necessary for .txt-Files each time the string is written
            _FileWatcher.Filter = "*.*";
            // Removing each handler before adding it keeps exactly one subscription per event,
            // even after repeated Refresh calls; delegates to the same method on the same instance
            // compare equal.
            _FileWatcher.Changed -= new FileSystemEventHandler(FileWatcher_Changed);
            _FileWatcher.Created -= new FileSystemEventHandler(FileWatcher_Created);
            _FileWatcher.Deleted -= new FileSystemEventHandler(FileWatcher_Deleted);
            _FileWatcher.Renamed -= new RenamedEventHandler(FileWatcher_Renamed);
            _FileWatcher.Changed += new FileSystemEventHandler(FileWatcher_Changed);
            _FileWatcher.Created += new FileSystemEventHandler(FileWatcher_Created);
            _FileWatcher.Deleted += new FileSystemEventHandler(FileWatcher_Deleted);
            _FileWatcher.Renamed += new RenamedEventHandler(FileWatcher_Renamed);
            _FileWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Opens the focused file on a BackgroundWorker, so waiting for the application to become
        /// idle does not block the UI thread.
        /// </summary>
        public void OnOpenDocument()
        {
            System.ComponentModel.BackgroundWorker bg = new System.ComponentModel.BackgroundWorker();
            bg.DoWork += new System.ComponentModel.DoWorkEventHandler(OpenInStandardApplication_DoWork);
            bg.RunWorkerAsync(SelectedFileRow.FullName);
            bg.Dispose();
        }

        /// <summary>
        /// Needs a focused row that is not a folder; the rest of the selection is not considered.
        /// </summary>
        public bool CanOpenDocument()
        {
            return SelectedFileRow != null && 
                SelectedFileRow.IsExpandable == false;
        }

        /// <summary>
        /// Publishes the focused file's path so the internal viewer can show it.
        /// </summary>
        public void OnViewDocument()
        {
            EventAggregator.GetEvent<NFViewFileEvent>().Publish(SelectedFileRow.FullName);
        }

        /// <summary>
        /// Needs a focused file row, both license flags false, and an extension the internal viewer
        /// accepts.
        /// </summary>
        public bool CanViewDocument()
        {
            if (SelectedFileRow == null ||
                SelectedFileRow.IsExpandable == true)
            {
                return false;
            }
            if (InfrastructureClientService.LicenseManager6 == true)
            {
                return false;
            }
            if (InfrastructureClientService.ReaderModeByLicense == true)
            {
                return false;
            }
            if (InfrastructureClientService.ValidInternalViewerFileType(new ZlpFileInfo(SelectedFileRow.FullName).Extension) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pastes from the clipboard into the focused location. A file drop list is copied.
        /// Otherwise the clipboard is read as mail data; any failure there, including a clipboard
        /// without those formats, is swallowed.
        /// </summary>
        public void OnInsert()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            StringCollection filenames = System.Windows.Forms.Clipboard.GetFileDropList();
            if (filenames.Count > 0)
            {
                // Passes the focused row itself, unlike OnAddDocuments: a focused folder receives
                // the items, and a focused file sends them to its containing directory.
                CopyFoldersAndFiles(filenames.Cast<string>().ToList(), SelectedFileRow);
            }
            //** soll auch eine in der Zwischenablage vorhandene E-Mail oder kopierte Dokumente einfügen. 
            //** in Datei ablegen
            else
            {
                try
                {
                    var handle = System.Windows.Forms.Clipboard.GetDataObject();
                    var outlookDataObjectWinForms = new NFOutlookDataObjectWinForm(handle);
                    AddDroppedMailMessageOrAttachmentWinForm(outlookDataObjectWinForms, SelectedFileRow);
                }
                catch {}
            }
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Any loaded pool allows pasting; reader mode is not checked here.
        /// </summary>
        public bool CanInsert()
        {
            return IsEnabled;
        }

        /// <summary>
        /// Target directory: a null row gives FilePoolPath, a folder row gives its own path, and a
        /// file row gives its ParentDirectoryName. The watcher is disarmed during the copies and
        /// the final Refresh rebuilds and re-arms it, even after a Cancel stops the loop.
        /// </summary>
        public void CopyFoldersAndFiles(IEnumerable<string> FileAndFolderNames, NFFilePoolRowViewModel ParentRow = null, bool Copy = true)
        {
            string targetDirectory = "";
            if (ParentRow != null)
            {
                if (ParentRow.IsExpandable == true)
                {
                    targetDirectory = ParentRow.FullName;
                }
                else
                {
                    targetDirectory = ParentRow.ParentDirectoryName;
                }
            }
            else
            {
                targetDirectory = FilePoolPath;
            }
            _FileWatcher.EnableRaisingEvents = false;
            // Names that are neither an existing file nor an existing directory are skipped.
            foreach (var fileName in FileAndFolderNames)
            {
                if (ZlpIOHelper.FileExists(fileName) == true)
                {
                    if (CopyFile(fileName, targetDirectory) == false)
                    {
                        break;
                    }
                }
                else if (ZlpIOHelper.DirectoryExists(fileName) == true)
                {
                    if (CopyFolder(fileName, targetDirectory) == false)
                    {
                        break;
                    }
                }
            }
            Refresh();
        }

        /// <summary>
        /// Copies one file into TargetDirectory. Returns false only for Cancel in the overwrite
        /// prompt, so callers can stop their loop. A source already in the target folder
        /// (case-insensitive) is left as is and returns true.
        /// </summary>
        public bool CopyFile(string Filename, string TargetDirectory, bool Copy = true)
        {
            ZlpFileInfo fInfo = new ZlpFileInfo(Filename);
            fInfo.Refresh();
            if (string.IsNullOrWhiteSpace(fInfo.DirectoryName) == false &&
                TargetDirectory.ToLower() != fInfo.DirectoryName.ToLower())
            {
                string targetFilename =  ZlpPathHelper.Combine(TargetDirectory, fInfo.Name);
                if (ZlpIOHelper.FileExists(targetFilename) == true)
                {
                    // No is the default: No skips this file and continues, Cancel stops the
                    // caller's loop, and Yes overwrites through the copy below.
                    NFMessageBoxResult res = InfrastructureClientService.ShowMessageBox(Strings.NFFilePoolViewModel_CopyFile_ + targetFilename + Strings.NFFilePoolViewModel_CopyFile_2, 
                        Strings.NFFilePoolViewModel_CopyFile_Bestätigung, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.No);
                    if (res == NFMessageBoxResult.No)
                    {
                        return true;
                    }
                    else if (res == NFMessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
                try
                {
                    ZlpIOHelper.CopyFile(Filename, targetFilename, true);
                    // With Copy false the source is deleted after a successful copy, turning the
                    // operation into a move.
                    if (Copy==false)
                    {
                        ZlpIOHelper.DeleteFile(Filename);
                    }
                }
                catch (Exception ex)
                {
                    // A failed copy is reported, but the method still returns true, so the
                    // caller's loop continues.
                    InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFFilePoolViewModel_CopyFile_3,
                        fInfo.Name, ex.Message), Strings.NFFilePoolViewModel_CopyFile_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies a folder and its contents to TargetParentDirectory\name, using the same prompt
        /// rules and return values as CopyFile. The copy is skipped when the target directory is
        /// the folder itself.
        /// </summary>
        public bool CopyFolder(string FolderName, string TargetParentDirectory, bool Copy = true)
        {
            ZlpDirectoryInfo dInfo = new ZlpDirectoryInfo(FolderName);
            dInfo.Refresh();
            if (string.IsNullOrWhiteSpace(dInfo.FullName) == false &&
                TargetParentDirectory.ToLower() != dInfo.FullName.ToLower())
            {
                string targetFolder = ZlpPathHelper.Combine(TargetParentDirectory, dInfo.Name);
                if (ZlpIOHelper.DirectoryExists(targetFolder) == true)
                {
                    NFMessageBoxResult res = InfrastructureClientService.ShowMessageBox(Strings.NFFilePoolViewModel_CopyFolder_ + targetFolder + Strings.NFFilePoolViewModel_CopyFolder_2, 
                        Strings.NFFilePoolViewModel_CopyFile_Bestätigung, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.No);
                    if (res == NFMessageBoxResult.No)
                    {
                        return true;
                    }
                    else if (res == NFMessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
                try
                {
                    // The contents are copied through NFSystemTools; with Copy false the source
                    // folder is then deleted recursively.
                    NFSystemTools.CopyFolderWithContents(FolderName, targetFolder);
                    if (Copy==false)
                    {
                        ZlpIOHelper.DeleteDirectory(FolderName, true);
                    }
                }
                catch (Exception ex)
                {
                    InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFFilePoolViewModel_CopyFolder_3,
                        dInfo.Name, ex.Message), Strings.NFFilePoolViewModel_CopyFile_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);

                }
            }
            return true;
        }

        /// <summary>
        /// Accepts only relative names that stay under the target folder. It rejects blank names,
        /// any colon, and a leading slash or backslash. Every path segment must be empty or keep
        /// characters after trimming trailing spaces and dots. Examples: "mail.msg" passes;
        /// "..\\x.msg", ".\\x" and "C:x" fail.
        /// </summary>
        private static bool IsRelativeNameBelowTarget(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return false;
            if (name.IndexOf(':') >= 0) return false;
            if (name.StartsWith("\\") || name.StartsWith("/")) return false;
            return name.Split('\\', '/').All(part => part.Length == 0 || part.TrimEnd(' ', '.').Length > 0);
        }

        /// <summary>
        /// Writes the files carried by a mail drag-and-drop object into the target directory chosen
        /// as in CopyFoldersAndFiles. The name array and the content array are read in parallel by
        /// index. The watcher is not disarmed, so when it is armed, new files arrive as rows
        /// through Created events.
        /// </summary>
        public void AddDroppedMailMessageOrAttachment(NFOutlookDataObject OutlookDataObject, NFFilePoolRowViewModel ParentRow = null)
        {
            string targetDirectory = "";
            if (ParentRow != null)
            {
                if (ParentRow.IsExpandable == true)
                {
                    targetDirectory = ParentRow.FullName;
                }
                else
                {
                    targetDirectory = ParentRow.ParentDirectoryName;
                }
            }
            else
            {
                targetDirectory = FilePoolPath;
            }
            var fileNames = (string[]) OutlookDataObject.GetData("FileGroupDescriptor");
            var fileContents = (MemoryStream[]) OutlookDataObject.GetData("FileContents");

            for (int i = 0; i < fileNames.Length; i++)
            {
                var fileName = fileNames[i];
                var fileContent = fileContents[i];
                // Names that could escape or redirect out of the target folder are skipped without
                // a message.
                if (IsRelativeNameBelowTarget(fileName) == false)
                {
                    continue;
                }
                string targetFilename = ZlpPathHelper.Combine(targetDirectory, fileName);
                if (ZlpIOHelper.FileExists(targetFilename) == true)
                {
                    var res = InfrastructureClientService.ShowMessageBox(Strings.NFFilePoolViewModel_CopyFile_ + targetFilename + Strings.NFFilePoolViewModel_CopyFile_2,
                        Strings.NFFilePoolViewModel_CopyFile_Bestätigung, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.No);
                    // No skips this item, Cancel abandons all remaining items, and Yes overwrites
                    // the existing file.
                    if (res == NFMessageBoxResult.No)
                    {
                        continue;
                    }
                    if (res == NFMessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                try
                {
                    var file = new ZlpFileInfo(targetFilename).OpenCreate();
                    // The whole memory stream is written regardless of its current position.
                    fileContent.WriteTo(file);
                    file.Close();
                }
                catch (Exception ex)
                {
                    InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFFilePoolViewModel_AddDroppedMailMessageOrAttachment_,
                        fileName, ex.Message), Strings.NFFilePoolViewModel_CopyFile_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// WinForms clipboard counterpart of AddDroppedMailMessageOrAttachment, with the same
        /// target choice, name check, prompts and error reporting.
        /// </summary>
        public void AddDroppedMailMessageOrAttachmentWinForm(NFOutlookDataObjectWinForm OutlookDataObject, NFFilePoolRowViewModel ParentRow = null)
        {
            string targetDirectory = "";
            if (ParentRow != null)
            {
                if (ParentRow.IsExpandable == true)
                {
                    targetDirectory = ParentRow.FullName;
                }
                else
                {
                    targetDirectory = ParentRow.ParentDirectoryName;
                }
            }
            else
            {
                targetDirectory = FilePoolPath;
            }
            var fileNames = (string[]) OutlookDataObject.GetData("FileGroupDescriptor");
            var fileContents = (MemoryStream[]) OutlookDataObject.GetData("FileContents");

            for (int i = 0; i < fileNames.Length; i++)
            {
                var fileName = fileNames[i];
                var fileContent = fileContents[i];
                if (IsRelativeNameBelowTarget(fileName) == false)
                {
                    continue;
                }
                string targetFilename = ZlpPathHelper.Combine(targetDirectory, fileName);
                if (ZlpIOHelper.FileExists(targetFilename) == true)
                {
                    var res = InfrastructureClientService.ShowMessageBox(Strings.NFFilePoolViewModel_CopyFile_ + targetFilename + Strings.NFFilePoolViewModel_CopyFile_2,
                        Strings.NFFilePoolViewModel_CopyFile_Bestätigung, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.No);
                    if (res == NFMessageBoxResult.No)
                    {
                        continue;
                    }
                    if (res == NFMessageBoxResult.Cancel)
                    {
                        return;
                    }
                }
                try
                {
                    var file = new ZlpFileInfo(targetFilename).OpenCreate();
                    fileContent.WriteTo(file);
                    file.Close();
                }
                catch (Exception ex)
                {
                    InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFFilePoolViewModel_AddDroppedMailMessageOrAttachment_,
                        fileName, ex.Message), Strings.NFFilePoolViewModel_CopyFile_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Passes the paths to the base class's cut/copy/paste manager.
        /// </summary>
        public void CopyFilenamesToClipboard(IList<string> Filenames)
        {
            //** Dateinamen im in der Zwischenablage schreiben, damit man Text als Fileobject übertragen kann
            base.CutCopyPasteManager.CopyFilenamesToClipboard(Filenames);
        }
        #endregion

        #region Inherited methods

        /// <summary>
        /// Raises CanExecuteChanged on all fourteen commands and re-announces the separator and
        /// attach menu flags derived from the same predicates. Each cast relies on the commands
        /// having been created as DelegateCommand in the constructor.
        /// </summary>
        public override void UpdateCommandStates()
        {
            (AddDocumentsCommand as DelegateCommand).RaiseCanExecuteChanged();
            (OpenDocumentCommand as DelegateCommand).RaiseCanExecuteChanged();
            (ViewDocumentCommand as DelegateCommand).RaiseCanExecuteChanged();
            (InsertCommand as DelegateCommand).RaiseCanExecuteChanged();
            (AttachViaDialogCommand as DelegateCommand).RaiseCanExecuteChanged();
            (AttachToStructureCommand as DelegateCommand).RaiseCanExecuteChanged();
            (AttachToListCommand as DelegateCommand).RaiseCanExecuteChanged();
            (MoveAndAttachViaDialogCommand as DelegateCommand).RaiseCanExecuteChanged();
            (MoveAndAttachToStructureCommand as DelegateCommand).RaiseCanExecuteChanged();
            (MoveAndAttachToListCommand as DelegateCommand).RaiseCanExecuteChanged();
            (ExportDocumentsCommand as DelegateCommand).RaiseCanExecuteChanged();
            (ExportToZipCommand as DelegateCommand).RaiseCanExecuteChanged();
            (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
            (RefreshCommand as DelegateCommand).RaiseCanExecuteChanged();
            RaisePropertyChanged("ShowSeparator0");
            RaisePropertyChanged("ShowSeparator1");
            RaisePropertyChanged("ShowSeparator2");
            RaisePropertyChanged("ShowSeparator3");
            RaisePropertyChanged("ShowSeparator4");
            RaisePropertyChanged("ShowSeparator5");
            RaisePropertyChanged("ShowAttachMenu1");
            RaisePropertyChanged("ShowAttachMenu2");
        }

        public override void SubscribeToEvents()
        {
            // The inherited _SubscribedToEvents flag makes repeated calls harmless, which matters
            // because visibility and docking events can both call this.
            if (_SubscribedToEvents == true) return;
            base.SubscribeToEvents();
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Subscribe(UndoRedoStateChanged, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFShellReady>().Subscribe(ShellReady, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFSettingsOkEvent>().Subscribe(SettingsOk, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Subscribe(AttachmentDialogShown, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Subscribe(AttachmentProcessFinished, ThreadOption.UIThread);
            // The flag is set before ResetSecondaryViews runs, so the clear it may trigger happens
            // with all handlers already attached.
            _SubscribedToEvents = true;
            //** einmalig nach Abonnement ausführen, da evtl. Events nicht empfangen wurden
            ResetSecondaryViews(null);
            //** zu den INFShutDownSubscribers hinzufügen
            if (InfrastructureClientService.ShutDownSubscribers.Contains(this) == false)
            {
                // Registered once, so the shutdown sequence calls ShutDown on this view model.
                InfrastructureClientService.ShutDownSubscribers.Add(this);
            }
        }
        
        /// <summary>
        /// Mirror of SubscribeToEvents. It detaches the seven handlers, clears a per-project pool,
        /// and leaves the shutdown list, so a hidden pane is not reset at shutdown.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            if (_SubscribedToEvents == false) return;
            base.UnsubscribeFromEvents();
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);
            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Unsubscribe(UndoRedoStateChanged);
            EventAggregator.GetEvent<NFShellReady>().Unsubscribe(ShellReady);
            EventAggregator.GetEvent<NFSettingsOkEvent>().Unsubscribe(SettingsOk);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Unsubscribe(AttachmentDialogShown);
            EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Unsubscribe(AttachmentProcessFinished);
            _SubscribedToEvents = false;
            ResetSecondaryViews(null);
            //** vom INFShutDownSubscribers entfernen
            if (InfrastructureClientService.ShutDownSubscribers.Contains(this) == true)
            {
                InfrastructureClientService.ShutDownSubscribers.Remove(this);
            }
        }

        /// <summary>
        /// Nothing to read; AllProjectsClosed and ShutDown still call the save counterpart.
        /// </summary>
        public override void GetSettings()
        {
            //** nothing to do here
        }

        public override void SaveSettings()
        {
            //** nothing to do here
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region FileWatcher

        /// <summary>
        /// Runs on a watcher thread. For a changed file, it drops the event when the same path
        /// reports a matching reduced timestamp. Otherwise it refreshes the row unless the name is
        /// filtered. Changed folders are refreshed without the duplicate test. Exceptions, for
        /// example from an entry that vanished meanwhile, are swallowed.
        /// </summary>
        void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed)
            {
                try
                {
                    if (ZlpIOHelper.FileExists(e.FullPath) == true)
                    {
                        ZlpFileInfo FInfo = new ZlpFileInfo(e.FullPath);
                        FInfo.Refresh();
                        if (_LastChangedFileInfo != null)
                        {
                            //** Es gibt wohl einzelne Programme, die mehrfach das LastWriteTime updaten, was nicht so dolle ist, da die Package-Datei nachverfolgt wird. Daher Test auf gleiches Änderungsdatum/-uhrzeit
                            DateTime DateTimeShortened = new DateTime(FInfo.LastWriteTime.Year, FInfo.LastWriteTime.Month, FInfo.LastWriteTime.Day, FInfo.LastWriteTime.Hour, FInfo.LastWriteTime.Minute, FInfo.LastWriteTime.Second, FInfo.LastWriteTime.Millisecond % 200);
                            // Both timestamps keep date and time down to the second, with
                            // milliseconds reduced modulo 200. Example: ...:01.050 and ...:01.250
                            // both reduce to 50 ms and count as the same write, while ...:01.050
                            // and ...:02.050 differ.
                            DateTime lastChangedDateTimeShortened = new DateTime(_LastChangedFileInfo.LastWriteTime.Year, _LastChangedFileInfo.LastWriteTime.Month, _LastChangedFileInfo.LastWriteTime.Day, _LastChangedFileInfo.LastWriteTime.Hour, _LastChangedFileInfo.LastWriteTime.Minute, _LastChangedFileInfo.LastWriteTime.Second, _LastChangedFileInfo.LastWriteTime.Millisecond % 200);
                            if (FInfo.FullName.ToLower() == _LastChangedFileInfo.FullName.ToLower() &&
                                DateTimeShortened.Equals(lastChangedDateTimeShortened) == true)
                            {
                                return;
                            }
                        }
                        // Remembered even when the name is filtered out below, so the next event
                        // for any path is compared with this one.
                        _LastChangedFileInfo = FInfo;
                        if (FInfo.Name.StartsWith("~") == false && FInfo.Extension.ToLower().Equals(".tmp") == false)
                        {
                            UpdateFileOrDirectory(FInfo);
                        }
                    }
                    else if (ZlpIOHelper.DirectoryExists(e.FullPath) == true)
                    {
                        ZlpDirectoryInfo dInfo = new ZlpDirectoryInfo(e.FullPath);
                        dInfo.Refresh();
                        UpdateFileOrDirectory(dInfo);
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// Adds a row for a created entry: files through the row-adding CopyFile overload after the
        /// "~" and ".tmp" filter, folders through AddDirectory.
        /// </summary>
        void FileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Created)
            {
                try
                {
                    if (ZlpIOHelper.FileExists(e.FullPath) == true)
                    {
                        ZlpFileInfo FInfo = new ZlpFileInfo(e.FullPath);
                        FInfo.Refresh();
                        if (FInfo.Name.StartsWith("~")) return;
                        if (FInfo.Extension.ToLower().Equals(".tmp")) return;
                        CopyFile(FInfo);
                    }
                    else if (ZlpIOHelper.DirectoryExists(e.FullPath) == true)
                    {
                        ZlpDirectoryInfo dInfo = new ZlpDirectoryInfo(e.FullPath);
                        dInfo.Refresh();
                        AddDirectory(dInfo);
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// The entry no longer exists, so its kind cannot be tested; a file info is built from the
        /// path only to carry FullName to RemoveFileOrDirectory.
        /// </summary>
        void FileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Deleted)
            {
                try
                {
                    RemoveFileOrDirectory(new ZlpFileInfo(e.FullPath));
                }
                catch {}
            }
        }

        /// <summary>
        /// Looks up the row under the old path and refreshes it with the new info. If the new name
        /// is filtered ("~" or ".tmp"), the event is dropped and the row keeps showing the old
        /// name.
        /// </summary>
        void FileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Renamed)
            {
                try
                {
                    if (ZlpIOHelper.FileExists(e.FullPath) == true)
                    {
                        ZlpFileInfo FInfo = new ZlpFileInfo(e.FullPath);
                        FInfo.Refresh();
                        if (FInfo.Name.StartsWith("~")) return;
                        if (FInfo.Extension.ToLower().Equals(".tmp")) return;
                        RenameFileOrDirectory(new ZlpFileInfo(e.OldFullPath), FInfo);
                    }
                    else if (ZlpIOHelper.DirectoryExists(e.FullPath) == true)
                    {
                        ZlpDirectoryInfo dInfo = new ZlpDirectoryInfo(e.FullPath);
                        dInfo.Refresh();
                        RenameFileOrDirectory(new ZlpDirectoryInfo(e.OldFullPath), dInfo);
                    }
                }
                catch {}
            }
        }
        #endregion

        #region INFShutDownSubscriber

        /// <summary>
        /// Called via the shutdown subscriber list. SaveSettings does nothing here, while Reset
        /// still saves a changed table layout and disarms the watcher.
        /// </summary>
        public void ShutDown()
        {
            SaveSettings();
            Reset();
        }
        #endregion
    }
}
