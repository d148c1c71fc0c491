/*
 * Backs the document list pane: it keeps one cached row collection per project id or repository id
 * in RepositoryFileRowsMap, and points FileRows at the collection for the active structure item.
 * ProjectActivated and the reload handlers choose the cache key, call ForceDataLoad when the list
 * is missing or must be refetched, and then refresh the view and command states. Commands act on
 * SelectedRows or SelectedFileRow to import, open, view, attach, export, zip and delete documents
 * through the repository and document services. Most event subscriptions are made or dropped as
 * the pane is shown or hidden. The two background-thread handlers send UI work through the
 * dispatcher and queue rows in RefreshRows for DoRefreshRows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;
using Ionic.Zip;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Microsoft.WindowsAPICodePack.Dialogs;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using Cursors = System.Windows.Input.Cursors;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Strings = Elvobex.Tools.Strings;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    /// <summary>
    /// MEF exports the class as one shared instance per container, so every importer of
    /// NFDocumentViewModel gets the same object, with the same caches, selection and subscriptions.
    /// </summary>
    [Export(typeof (NFDocumentViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFDocumentViewModel : NFViewModel, INFDocumentViewModel
    {
        #region Private & protected Members

        /// <summary>
        /// Set once Dispose has run. A second Dispose call skips the unsubscription block but still
        /// reaches the base Dispose.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Re-entrancy guard for the SelectedFileRow setter. It is true while a selection change is
        /// being processed, so a nested set coming from PropertyChanged handlers or from the view
        /// is dropped instead of running the save and load sequence again. Both the success path
        /// and the catch reset it.
        /// </summary>
        private bool _IgnoreFocusedRowEvent;
        private bool _PreventSelectionEvents;
        /// <summary>
        /// Guards the reference to the RefreshRows list, not its contents. Add and Clear on the
        /// list run under _LockObject4.
        /// </summary>
        private static readonly object _LockObject = new object();
        /// <summary>
        /// Held for the whole of RefreshAttachments, so two background runs never walk FileRows and
        /// fill RefreshRows at the same time.
        /// </summary>
        private static readonly object _LockObject2 = new object();
        /// <summary>
        /// Held by ReloadDocumentList while it posts its chain of dispatcher actions. The actions
        /// of one reload are queued back to back and are not mixed with those of another reload
        /// arriving on a different thread.
        /// </summary>
        private static readonly object _LockObject3 = new object();
        /// <summary>
        /// Held while RefreshRows is filled, walked or cleared.
        /// </summary>
        private static readonly object _LockObject4 = new object();
        /// <summary>
        /// Placeholder returned by the SelectedFileRow getter when nothing is selected. It wraps a
        /// fresh NFFile.GetInstance() with no guid lists, so code that reads SelectedFileRow.File
        /// gets an object instead of null.
        /// </summary>
        private readonly NFFileRowViewModel _DummyFileRow;
        private string _HeaderText = "";
        private NFFileRowViewModel _SelectedFileRow;
        /// <summary>
        /// The list shown in the grid. It is the same instance that sits in RepositoryFileRowsMap,
        /// not a copy, so rows added or removed here also change the cached list for that project
        /// or repository.
        /// </summary>
        private NFObservableCollection<NFFileRowViewModel> _FileRows;
        /// <summary>
        /// Rows that RefreshAttachments has given new attachment data. They wait here until
        /// DoRefreshRows, or the dispatcher action queued by RefreshAttachments, reloads their
        /// attached nodes and empties the list.
        /// </summary>
        private IList<NFFileRowViewModel> _RefreshRows;

        #endregion

        #region Ctor

        /// <summary>
        /// Builds the empty caches and the placeholder row, resolves the project controller,
        /// subscribes the two docking events for the life of the instance, and creates the
        /// commands. The remaining events are subscribed by SubscribeToEvents once the pane is
        /// visible.
        /// </summary>
        public NFDocumentViewModel() : base(true)
        {
            #region Init Fields

            RepositoryFileRowsMap = new Dictionary<Guid, NFObservableCollection<NFFileRowViewModel>>();
            RepositoryProjectsMap = new Dictionary<Guid, List<NFProject>>();
            SelectedRows = new ObservableCollection<NFFileRowViewModel>();
            // The placeholder row must exist before anything reads SelectedFileRow, because the
            // getter falls back to it whenever no row is selected.
            _DummyFileRow = new NFFileRowViewModel(this, NFFile.GetInstance(), null, null);
            RefreshRows = new List<NFFileRowViewModel>();
            // The SelectedFileRow setter ignores every assignment until SelectionEvents turns
            // true, which SelectAndShowDocument does.
            SelectionEvents = false;
            SortingAllowed = true;
            SingleSortingPrevent = false;

            #endregion

            #region IOC Imports

            // Resolved from the global ServiceLocator at construction, so the container must
            // already be configured when this view model is created.
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            #endregion

            // The pane stays disabled until ProjectActivated or a reload has filled FileRows and
            // set IsEnabled to true.
            IsEnabled = false;
            TableLayoutChanged = false;

            // GetSettings has no body in this class, so this call only keeps the base pattern.
            GetSettings();

            #region Events

            // These docking events stay subscribed until Dispose, unlike the ones in
            // SubscribeToEvents, because their handlers are what turn the other subscriptions on
            // and off when the pane's visibility changes.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            #endregion

            #region Commands / Menu Entries

            // Each command pairs an On handler with a Can predicate. Prism's DelegateCommand
            // re-evaluates a predicate only when RaiseCanExecuteChanged is called, which
            // UpdateCommandStates does for all ten commands.
            AddDocumentsCommand = new DelegateCommand(OnAddDocuments, CanAddDocuments);
            ViewDocumentCommand = new DelegateCommand(OnViewDocument, CanViewDocument);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);
            AttachViaDialogCommand = new DelegateCommand(OnAttachViaDialog, CanAttachViaDialog);
            AttachToStructureCommand = new DelegateCommand(OnAttachToStructure, CanAttachToStructure);
            AttachToListCommand = new DelegateCommand(OnAttachToList, CanAttachToList);
            ExportDocumentsCommand = new DelegateCommand(OnExportDocuments, CanExportDocuments);
            ExportToZipCommand = new DelegateCommand(OnExportToZip, CanExportToZip);
            DeleteCommand = new DelegateCommand(OnDelete, CanDelete);
            RefreshCommand = new DelegateCommand(OnRefresh, CanRefresh);

            #endregion
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Removes the docking subscriptions and the visibility-driven ones only on the first call
        /// with disposing true. The flag is set and the base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    #region Events entfernen

                    EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);

                    EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);

                    // Returns at once when no events are subscribed, so it can be called here
                    // whether or not the pane was ever shown.
                    UnsubscribeFromEvents();

                    #endregion
                }
            }

            _Disposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region INFDocumentModule Members

        public INFDocumentView View { get; set; }

        /// <summary>
        /// Visibility is read from the view itself rather than from a field, so View must be set
        /// before any binding reads this property.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                return !(View.Hidden());
            }
            set
            {
                // Acts only when the requested value differs from the view's current state, so
                // repeated sets neither resubscribe nor reload.
                if (!(View.Hidden()) != value)
                {
                    // Showing the view subscribes first, so the handlers are live before the list
                    // is rebuilt for the project that is already open.
                    if (value)
                    {
                        View.Show();
                        SubscribeToEvents();
                        // Clearing ActiveStructureItemViewModel makes ProjectActivated pass its
                        // change check. ForceDocumentListLoad makes it refetch instead of reusing
                        // a list that was cached while the pane's events were not subscribed.
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                        {
                            ActiveStructureItemViewModel = null;
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.ForceDocumentListLoad =
                                true;
                            ProjectActivated(InfrastructureClientService.ActiveOpenStructureItemViewModel);
                        }
                    }
                    else
                    {
                        // Hiding unsubscribes before the view is hidden. The unsubscription ends
                        // with Reset, which still calls into View.
                        UnsubscribeFromEvents();
                        View.Hide();
                    }
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }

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
        /// <summary>
        /// Cache of row collections. The key is a project id when the list is filtered by project,
        /// and a repository id when a whole repository is listed. ForceDataLoad stores each list
        /// under exactly one of the two.
        /// </summary>
        public Dictionary<Guid, NFObservableCollection<NFFileRowViewModel>> RepositoryFileRowsMap { get; private set; }
        /// <summary>
        /// Project list per repository id, replaced on every ForceDataLoad for that repository.
        /// </summary>
        public Dictionary<Guid, List<NFProject>> RepositoryProjectsMap { get; private set; }
        /// <summary>
        /// Structure item whose documents are listed. ProjectActivated compares its repository and
        /// project ids with the incoming item to decide whether to rebuild FileRows; null means
        /// nothing is listed yet.
        /// </summary>
        public NFStructureItemViewModel ActiveStructureItemViewModel { get; set; }
        public bool SortingAllowed { get; set; }
        public bool SingleSortingPrevent { get; set; }
        /// <summary>
        /// Master switch for the SelectedFileRow setter. It is turned off around programmatic
        /// selection clears so they do not trigger saves, node loads or viewer updates.
        /// </summary>
        public bool SelectionEvents { get; set; }

        /// <summary>
        /// The getter never returns null: with no selection it yields the shared placeholder row.
        /// </summary>
        public NFFileRowViewModel SelectedFileRow
        {
            get
            {
                if (_SelectedFileRow != null)
                {
                    return _SelectedFileRow;
                }
                else
                {
                    return _DummyFileRow;
                }
            }
            // Order of the setter: save the row being left, switch rows, notify, lazily load the
            // new row's nodes, update commands, then optionally push the document to the viewer.
            set
            {
                // Runs only when selection events are on, no change is already in progress, and
                // the value really differs from the stored row (the stored field, not the
                // placeholder).
                if ((SelectionEvents) && (!(_IgnoreFocusedRowEvent)) && (value != _SelectedFileRow))
                {
                    _IgnoreFocusedRowEvent = true;
                    try
                    {
                        // Pending edits on the row being left are written before the selection
                        // moves. A file in Added or Modified state goes through Save, which does
                        // nothing when the file has no Document.
                        if (_SelectedFileRow != null)
                        {
                            if ((_SelectedFileRow.File.State == NFEntityState.Added) ||
                                (_SelectedFileRow.File.State == NFEntityState.Modified))
                            {
                                Save(_SelectedFileRow.File);
                            }
                        }

                        // Assigning null is allowed and clears the selection; the getter then
                        // falls back to the placeholder.
                        _SelectedFileRow = value;

                        // The row's own SelectionEvents stay off from the switch until its
                        // attached nodes are loaded, and are turned back on afterwards.
                        if (_SelectedFileRow != null)
                            _SelectedFileRow.SelectionEvents = false;

                        RaisePropertyChanged("SelectedFileRow");

                        if (_SelectedFileRow != null)
                        {
                            // Attached nodes are fetched only on the first selection of a row;
                            // NodesLoaded makes later selections of the same row skip the fetch.
                            if (!_SelectedFileRow.NodesLoaded)
                            {
                                Mouse.OverrideCursor = Cursors.Wait;
                                _SelectedFileRow.RefreshAttachedNodes();
                                Mouse.OverrideCursor = null;
                                _SelectedFileRow.NodesLoaded = true;
                            }
                        }

                        // Command states are refreshed only when a real row is selected; clearing
                        // the selection leaves them until another caller updates them.
                        if (_SelectedFileRow != null)
                        {
                            _SelectedFileRow.SelectionEvents = true;
                            UpdateCommandStates();
                        }


                        // With the RefreshViewerByListItemSelection setting on, every selection
                        // change also sends the document to the viewer in the same way as
                        // OnViewDocument. When the selection was cleared, the getter returns the
                        // placeholder row, and that is what gets published.
                        if (SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false))
                        {
                            SelectedFileRow.File.Document.MyRepositoryId =
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
                            SelectedFileRow.File.Document.State = NFEntityState.Unchanged;
                            EventAggregator.GetEvent<NFViewDocumentEvent>().Publish(SelectedFileRow.File.Document);
                        }

                        // Reset on both paths, so a failure in one selection change does not block
                        // all later ones.
                        _IgnoreFocusedRowEvent = false;
                    }
                    catch (Exception)
                    {
                        // Exceptions from saving, node loading or publishing are swallowed here;
                        // only the guard is restored.
                        _IgnoreFocusedRowEvent = false;
                    }
                }
            }
        }

        /// <summary>
        /// Multi-selection kept in step with the view. Attach, export, zip and delete work on all
        /// of these rows, while open and view work on SelectedFileRow alone.
        /// </summary>
        public ObservableCollection<NFFileRowViewModel> SelectedRows { get; set; }

        /// <summary>
        /// The setter notifies even when the same instance is assigned again. Callers set null
        /// first so the grid drops the old binding before the new list arrives.
        /// </summary>
        public NFObservableCollection<NFFileRowViewModel> FileRows
        {
            get { return _FileRows; }
            set
            {
                _FileRows = value;
                RaisePropertyChanged("FileRows");
            }
        }

        public IList<NFFileRowViewModel> RefreshRows
        {
            get
            {
                lock (_LockObject)
                {
                    return _RefreshRows;
                }
            }
            set
            {
                lock (_LockObject)
                {
                    _RefreshRows = value;
                }
            }
        }

        /// <summary>
        /// Stored values below 100 read back as 100, so the pane cannot be collapsed from settings.
        /// A stored 40.0 returns 100.0 while the stored value stays 40.0; with nothing stored the
        /// default 500.0 is returned.
        /// </summary>
        public double LeftSideWidth
        {
            get
            {
                if (SystemService.GetDoubleSetting("DocumentPaneTopSideHeight", 500.0) < 100.0)
                {
                    return 100.0;
                }
                return SystemService.GetDoubleSetting("DocumentPaneTopSideHeight", 500.0);
            }
            set { SystemService.SaveSetting("DocumentPaneTopSideHeight", value); }
        }

        /// <summary>
        /// Same clamp at 100 as LeftSideWidth, with 200.0 returned when nothing is stored.
        /// </summary>
        public double TopSideHeight
        {
            get
            {
                if (SystemService.GetDoubleSetting("DocumentPaneTopSideHeight", 200.0) < 100.0)
                {
                    return 100.0;
                }
                return SystemService.GetDoubleSetting("DocumentPaneTopSideHeight", 200.0);
            }
            set { SystemService.SaveSetting("DocumentPaneTopSideHeight", value); }
        }

        /// <summary>
        /// Read by Reset. When true, the grid's current layout is written to the layout file; when
        /// false, a saved layout is loaded. Reset clears it either way.
        /// </summary>
        public bool TableLayoutChanged { get; set; }

        public ICommand AddDocumentsCommand { get; private set; }
        public ICommand ViewDocumentCommand { get; private set; }
        public ICommand OpenDocumentCommand { get; private set; }
        public ICommand AttachViaDialogCommand { get; private set; }
        public ICommand AttachToStructureCommand { get; private set; }
        public ICommand AttachToListCommand { get; private set; }
        public ICommand ExportDocumentsCommand { get; private set; }
        public ICommand ExportToZipCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }


        #region Context Menu Separators

        /// <summary>
        /// Separator and submenu visibility reuse the Can predicates, so a group with no available
        /// command hides its separator. UpdateCommandStates raises change notifications for all
        /// five properties.
        /// </summary>
        public bool ShowSeparator1
        {
            get { return CanOpenDocument(); }
        }

        public bool ShowSeparator2
        {
            get { return (ShowAttachMenu); }
        }

        public bool ShowSeparator3
        {
            get { return (CanExportDocuments() || CanExportToZip()); }
        }

        public bool ShowSeparator4
        {
            get { return (CanDelete()); }
        }

        /// <summary>
        /// The attach submenu shows when any one of the three attach commands can run.
        /// </summary>
        public bool ShowAttachMenu
        {
            get { return (CanAttachViaDialog() || CanAttachToStructure() || CanAttachToList()); }
        }

        #endregion

        #endregion

        #region Events Handling

        /// <summary>
        /// Reacts only to this pane's tag. It first notifies bindings of the restored visibility,
        /// then matches the event subscriptions to what the view reports.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "DocumentPane")
            {
                RaisePropertyChanged("ViewVisible");

                if (ViewVisible)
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
        /// Same sequence as DockingConfigLoaded. After a close the visibility is read back from the
        /// view, and the subscriptions follow it.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "DocumentPane")
            {
                RaisePropertyChanged("ViewVisible");

                if (ViewVisible)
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
        /// The argument is ignored. Both subscription toggles call this, so each toggle starts from
        /// an empty, disabled list.
        /// </summary>
        private void ResetSecondaryViews(object Obj)
        {
            Reset();
        }

        /// <summary>
        /// Switches the list to the activated structure item. It picks project mode or repository
        /// mode, takes the rows from the cache or from ForceDataLoad, then processes queued row
        /// refreshes, refreshes the view and enables it.
        /// </summary>
        private void ProjectActivated(NFStructureItemViewModel OpenedStructureItemViewModel)
        {
            // The list is rebuilt only when the repository or project changed. Activating the same
            // item again skips straight to the refresh steps at the end, which still process
            // queued rows and re-enable the pane.
            if (
                (ActiveStructureItemViewModel == null) ||
                (ActiveStructureItemViewModel.Repository.Id != OpenedStructureItemViewModel.Repository.Id) ||
                (ActiveStructureItemViewModel.Project.Id != OpenedStructureItemViewModel.Project.Id))
            {
                IsBusy = true;

                // Project mode applies when the DocumentViewProjectFilter setting is on (default
                // true), or when the project keeps its files in the file system; the list is
                // cached under the project id. Otherwise the whole repository is listed and cached
                // under the repository id.
                if (
                    (SystemService.GetBoolSetting("DocumentViewProjectFilter", true)) ||
                    (OpenedStructureItemViewModel.Project.FilesInFilesystem))
                {
                    ActiveStructureItemViewModel = OpenedStructureItemViewModel;
                    HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumente_in_Projekt___0__,
                                               ActiveStructureItemViewModel.Project.Title);

                    Mouse.OverrideCursor = Cursors.Wait;

                    // The cached list is reused unless it is missing or ForceDocumentListLoad is
                    // set. The flag is cleared before loading, and attachment-based selection is
                    // requested only for projects that do not keep files in the file system.
                    if (
                        !(RepositoryFileRowsMap.ContainsKey(OpenedStructureItemViewModel.Project.Id)) ||
                        (OpenedStructureItemViewModel.ForceDocumentListLoad))
                    {
                        OpenedStructureItemViewModel.ForceDocumentListLoad = false;
                        ForceDataLoad(OpenedStructureItemViewModel.Repository.Id, true,
                                      OpenedStructureItemViewModel.Project.Id,
                                      !(OpenedStructureItemViewModel.Project.FilesInFilesystem));
                    }

                    // Assigning null before the cached collection makes the grid unbind first,
                    // even when the same instance comes back. UpdateCollection then refreshes it.
                    FileRows = null;
                    FileRows = RepositoryFileRowsMap[OpenedStructureItemViewModel.Project.Id];
                    FileRows.UpdateCollection();
                }
                else
                {
                    // In repository mode, moving to another project of the same repository keeps
                    // the repository list already shown, as long as the active item was itself in
                    // repository mode. IsBusy is cleared and the method returns before the refresh
                    // steps at the end.
                    if (ActiveStructureItemViewModel != null)
                        if (
                            (!(ActiveStructureItemViewModel.Project.FilesInFilesystem)) &&
                            (ActiveStructureItemViewModel.Repository.Id == OpenedStructureItemViewModel.Repository.Id))
                        {
                            IsBusy = false;
                            return;
                        }

                    // Header and cache key now come from the repository rather than the project.
                    ActiveStructureItemViewModel = OpenedStructureItemViewModel;
                    HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumentspeicher_von___0__,
                                               ActiveStructureItemViewModel.Repository.Name);

                    Mouse.OverrideCursor = Cursors.Wait;

                    if (
                        !(RepositoryFileRowsMap.ContainsKey(OpenedStructureItemViewModel.Repository.Id)) ||
                        (OpenedStructureItemViewModel.ForceDocumentListLoad))
                    {
                        OpenedStructureItemViewModel.ForceDocumentListLoad = false;
                        ForceDataLoad(OpenedStructureItemViewModel.Repository.Id, false, Guid.Empty);
                    }

                    FileRows = null;
                    FileRows = RepositoryFileRowsMap[OpenedStructureItemViewModel.Repository.Id];
                    FileRows.UpdateCollection();
                }

                // Goes through the setter, so it has effect only while SelectionEvents is on and a
                // row was selected.
                SelectedFileRow = null;

                IsBusy = false;
            }
            // Runs whether or not the list was rebuilt, so attachment changes queued while this
            // project was inactive reach their rows now.
            DoRefreshRows();

            View.Refresh();

            IsEnabled = true;

            UpdateCommandStates();

            // Clears the wait cursor that either rebuild branch set. The same-item path reaches
            // this line as well.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Clears the view and forgets the active item, so the next activation always rebuilds.
        /// RepositoryFileRowsMap keeps its lists, so that later activation reuses a cached list
        /// unless ForceDocumentListLoad is set.
        /// </summary>
        private void AllProjectsClosed(object Obj)
        {
            SaveSettings();
            Reset();
            ActiveStructureItemViewModel = null;
        }

        /// <summary>
        /// Runs on a background thread with ids of documents that were added or changed. Rows
        /// already listed get fresh attachment guid lists and a new primary file and are queued for
        /// a node refresh. Ids without a row are fetched and added to FileRows as new rows.
        /// </summary>
        private void RefreshAttachments(Guid[] DocumentGuids)
        {
            // Checked before the lock; a pane with no list has nothing to update and nothing to
            // add to.
            if (FileRows == null)
                return;

            // A null active structure item ends the run, since the repository id below comes from
            // it.
            lock (_LockObject2)
            {
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel == null)
                {
                    return;
                }

                // The repository is read once here, so every fetch in this run targets the same
                // repository even if the active item changes meanwhile.
                Guid RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                List<Guid> DocumentGuidsToAdd = new List<Guid>(DocumentGuids); // neu hinzugekommene oder änderte Dokumente
                List<Guid> OnlyDocGuidsToAdd =
                    new List<Guid>();
                foreach (Guid DocumentGuid in
                        DocumentGuidsToAdd)
                {
                    // An id can match several rows; every match is updated from the same fetched
                    // data. Ids with no match are set aside to become new rows at the end.
                    List<NFFileRowViewModel> FrToRefresh =
                        FileRows.Where(n => n.File.Document.Id == DocumentGuid).ToList();
                    if (FrToRefresh.Count <= 0)
                    {
                        OnlyDocGuidsToAdd.Add(DocumentGuid);
                        continue;
                    }

                    // Attachments and the full document are fetched once per id on this background
                    // thread, before any row is touched.
                    IList<NFAttachment> Attachments =
                        RepositoryService.GetAttachmentsForDocument(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                MyStructureItemViewModel.Engine.
                                EndpointNamePostfix, RepositoryGuid, DocumentGuid);
                    NFDocument Document =
                        RepositoryService.GetDocument(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel
                                                       .Engine.
                                                       EndpointNamePostfix, RepositoryGuid, DocumentGuid, true, true,
                            true);
                    // Rows are updated only when the fetched document still has files. A document
                    // without files leaves its rows untouched and unqueued.
                    if (Document.Files.Any())
                        foreach (NFFileRowViewModel Row in FrToRefresh)
                        {
                            // The guid lists are rebuilt from scratch. An attachment with a
                            // structure node id that is set and not Guid.Empty counts as a
                            // structure node; otherwise one with such a list item id counts as a
                            // list item; attachments with neither are skipped. For attachments
                            // {node A}, {list L}, {none} the result is [A] and [L].
                            Row.StructureNodeGuids.Clear();
                            Row.ListItemGuids.Clear();
                            foreach (NFAttachment Attachment in Attachments)
                            {
                                if ((Attachment.StructureNodeId != null) &&
                                    ((Attachment.StructureNodeId != null) && (Attachment.StructureNodeId != Guid.Empty)))
                                    Row.StructureNodeGuids.Add(Attachment.StructureNodeId.Value);
                                else
                                {
                                    if (
                                        !((Attachment.ListItemId != null) &&
                                          ((Attachment.ListItemId != null) && (Attachment.ListItemId != Guid.Empty))))
                                        continue;
                                    Row.ListItemGuids.Add(Attachment.ListItemId.Value);
                                }
                            }
                            // Choice of primary file: a two-file document whose first file is
                            // .xfdf shows its second file, and any other document shows its first.
                            // Files [plan.xfdf, plan.pdf] give the pdf, and [plan.pdf, plan.xfdf]
                            // give the pdf too, since index 0 is not .xfdf.
                            if (Document.Files.Count == 2 && Document.Files[0].Extension == ".xfdf")
                            {
                                // Row.Node is bound to the view, so it is set on the UI thread
                                // through BeginInvoke. The assignment lands later than the guid
                                // list changes above, which happen here on the background thread.
                                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => Row.Node = Document.Files[1]));
                            }
                            else
                            {
                                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => Row.Node = Document.Files[0]));
                            }
                            // The row is queued under _LockObject4, the same lock that
                            // DoRefreshRows and the dispatcher action below hold while walking and
                            // clearing the queue.
                            lock (_LockObject4)
                            {
                                RefreshRows.Add(Row);
                            }
                        }
                }

                // One dispatcher action handles every row queued so far, including rows left by
                // earlier runs that DoRefreshRows has not processed yet.
                if (RefreshRows.Count > 0)
                {
                    // Refreshes a snapshot of the queued rows on the UI thread with a wait cursor,
                    // then clears the queue. The queue is locked throughout, so no row is added
                    // between the snapshot and the clear.
                    InfrastructureClientService.GetUiDispatcher().BeginInvoke(
                        new Action(() =>
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            lock (_LockObject4)
                            {
                                foreach (NFFileRowViewModel
                                            Row in RefreshRows.ToList())
                                {
                                    Row.RefreshAttachedNodes();
                                }
                                RefreshRows.Clear();
                            }
                            Mouse.OverrideCursor = null;
                        }));
                }

                // All ids without a row are fetched in a single GetDocumentsById call, and null
                // entries in the result are skipped.
                if (OnlyDocGuidsToAdd.Count > 0)
                {
                    IList<NFDocument> Docs =
                        RepositoryService.GetDocumentsById(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.
                                                       Engine.
                                                       EndpointNamePostfix, RepositoryGuid, OnlyDocGuidsToAdd);
                    foreach (NFDocument Document in Docs)
                    {
                        // Attachment guids for a new row are sorted with the same
                        // structure-node-first rule as for existing rows.
                        if (Document != null)
                        {
                            IList<NFAttachment> DocumentAttachments =
                                RepositoryService.GetAttachmentsForDocument(
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                        MyStructureItemViewModel.Engine.
                                        EndpointNamePostfix, RepositoryGuid, Document.Id);
                            // The guid lists are built here and captured by the dispatcher action,
                            // which creates the row and adds it to FileRows on the UI thread, with
                            // the same primary-file rule as above.
                            List<Guid> StructureNodeGuids = new List<Guid>();
                            List<Guid> ListItemGuids = new List<Guid>();
                            foreach (NFAttachment Attachment in DocumentAttachments)
                            {
                                if ((Attachment.StructureNodeId != null) && (Attachment.StructureNodeId != Guid.Empty))
                                    StructureNodeGuids.Add(Attachment.StructureNodeId.Value);
                                else
                                {
                                    if (!((Attachment.ListItemId != null) && (Attachment.ListItemId != Guid.Empty)))
                                        continue;
                                    ListItemGuids.Add(Attachment.ListItemId.Value);
                                }
                            }

                            // A document without files gets no row.
                            if (Document.Files.Any())
                            {
                                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                                {
                                    if (Document.Files.Count == 2 && Document.Files[0].Extension == ".xfdf")
                                    {
                                        FileRows.Add(new NFFileRowViewModel(this, Document.Files[1], StructureNodeGuids, ListItemGuids));
                                    }
                                    else
                                    {
                                        FileRows.Add(new NFFileRowViewModel(this, Document.Files[0], StructureNodeGuids, ListItemGuids));
                                    }
                                }));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first row whose file belongs to the given document and scrolls to it. The
        /// wait cursor override is cleared whether or not a row matched.
        /// </summary>
        private void SelectAndShowDocument(Guid DocumentGuid)
        {
            NFFileRowViewModel SelectedRow = FileRows.FirstOrDefault(n => n.File.DocumentId == DocumentGuid);

            if (SelectedRow != null)
            {
                // Selection events are off while the view is cleared, so the setter does not save
                // or load for the intermediate empty selection. They are back on before
                // SelectAndScrollTo, so the new selection goes through the setter normally.
                SelectionEvents = false;
                View.UnselectAll();
                SelectionEvents = true;
                View.SelectAndScrollTo(SelectedRow);
            }
            // Cleared on both paths, including when no row matched the id.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Drops only the list cached under this repository id; lists cached under project ids of
        /// that repository stay.
        /// </summary>
        private void DeleteRepositoryFromDocumentLists(Guid RepositoryGuid)
        {
            if (RepositoryFileRowsMap.ContainsKey(RepositoryGuid))
            {
                RepositoryFileRowsMap.Remove(RepositoryGuid);
            }
        }

        /// <summary>
        /// Runs on a background thread. UI work is queued with BeginInvoke in this order: reset,
        /// wait cursor, the list load, the new list, cursor cleared. ForceDataLoad is queued to
        /// the UI thread as well, because the cached lists are used there.
        /// </summary>
        private void ReloadDocumentList(Guid RepositoryGuid)
        {
            // Every step is posted with BeginInvoke, so this method returns at once. The steps
            // then run in posting order on the UI thread.
            lock (_LockObject3)
            {
                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(Reset));

                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { Mouse.OverrideCursor = Cursors.Wait; }));

                // The arguments are evaluated inside the lambda. They come from the structure item
                // active when the action runs, not from the one active when the event arrived.
                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => ForceDataLoad(RepositoryGuid,
                              SystemService.GetBoolSetting("DocumentViewProjectFilter", true) ||
                              InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem,
                              InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                              !InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)));

                // The mode test repeats the one passed to ForceDataLoad, so the list is read under
                // the same key it was just stored under.
                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    IsBusy = true;

                    if (SystemService.GetBoolSetting("DocumentViewProjectFilter", true) ||
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                    {
                        HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumente_in_Projekt___0__,
                                                   InfrastructureClientService.
                                                       ActiveOpenStructureItemViewModel.Project.Title);

                        FileRows =
                            RepositoryFileRowsMap[
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id];
                    }
                    else
                    {
                        HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumentspeicher_von___0__,
                                                   InfrastructureClientService.
                                                       ActiveOpenStructureItemViewModel.Repository.Name);

                        FileRows = RepositoryFileRowsMap[RepositoryGuid];
                    }

                    // The remaining steps match the tail of ProjectActivated: refresh the
                    // collection, clear the selection, refresh the view, enable the pane and
                    // update the commands.
                    FileRows.UpdateCollection();

                    SelectedFileRow = null;

                                    View.Refresh();

                                    IsEnabled = true;

                                    UpdateCommandStates();

                                    IsBusy = false;
                                }));

                // Posted last, so the cursor is cleared only after the list action above has run.
                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                }));
            }
        }

        /// <summary>
        /// Synchronous version of ReloadDocumentList, used by the refresh command on the UI thread.
        /// It performs the same reset, reload and choice of key, and it also reloads the attached
        /// nodes of every row before the list is shown.
        /// </summary>
        private void ReloadDocumentList2(Guid RepositoryGuid)
        {
            Reset();

            IsBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;

            ForceDataLoad(RepositoryGuid,
                          SystemService.GetBoolSetting("DocumentViewProjectFilter", true) ||
                          InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem,
                          InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                          !InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem);

            if (SystemService.GetBoolSetting("DocumentViewProjectFilter", true) ||
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
            {
                HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumente_in_Projekt___0__,
                                           InfrastructureClientService.
                                               ActiveOpenStructureItemViewModel.Project.Title);

                FileRows =
                    RepositoryFileRowsMap[
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id];
            }
            else
            {
                HeaderText = string.Format(Strings.NFDocumentViewModel_ProjectActivated_Dokumentspeicher_von___0__,
                                           InfrastructureClientService.
                                               ActiveOpenStructureItemViewModel.Repository.Name);

                FileRows = RepositoryFileRowsMap[RepositoryGuid];
            }

            // Reloads attached nodes for every row, one call per row, so the time of a manual
            // refresh grows with the length of the list.
            foreach (NFFileRowViewModel Row in FileRows)
            {
                Row.RefreshAttachedNodes();
            }

            FileRows.UpdateCollection();

            SelectedFileRow = null;

            View.Refresh();

            IsEnabled = true;

            UpdateCommandStates();

            IsBusy = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Rebuilds the row list for a repository from the repository service and stores it in
        /// RepositoryFileRowsMap. The key is the project id when FilterByProjectGuid is true, else
        /// the repository id. The project list of the repository is refetched too. Returns true on
        /// every path that completes.
        /// </summary>
        private bool ForceDataLoad(Guid RepositoryGuid, bool FilterByProjectGuid, Guid ProjectGuid, bool ByAttachments = true)
        {
            // Both possible keys are removed first, so Dictionary.Add below cannot throw for a key
            // that already exists, whichever key the new list is stored under.
            if (RepositoryFileRowsMap.ContainsKey(RepositoryGuid))
            {
                RepositoryFileRowsMap.Remove(RepositoryGuid);
            }

            if (RepositoryFileRowsMap.ContainsKey(ProjectGuid))
            {
                RepositoryFileRowsMap.Remove(ProjectGuid);
            }

            // The new list is filled completely before it is placed in the cache, so callers that
            // index RepositoryFileRowsMap afterwards get a finished list.
            NFObservableCollection<NFFileRowViewModel> NewList = new NFObservableCollection<NFFileRowViewModel>();

            List<NFDocument> Documents = new List<NFDocument>();
            // Project mode asks GetDocumentsForProject and passes ByAttachments through; otherwise
            // every document of the repository is listed.
            if (FilterByProjectGuid)
            {
                Documents.AddRange(RepositoryService.GetDocumentsForProject(
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine
                                               .EndpointNamePostfix, RepositoryGuid, ProjectGuid, ByAttachments));
            }
            else
            {
                Documents.AddRange(RepositoryService.GetAllDocuments(
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine
                                               .EndpointNamePostfix, RepositoryGuid));
            }

            // Rows start with empty guid lists, because attachments are not fetched here.
            // Documents without files are skipped, and the primary file follows the same .xfdf
            // rule as RefreshAttachments.
            foreach (NFDocument Document in Documents)
            {
                if (Document.Files.Any())
                {
                    List<Guid> structureNodeGuids = new List<Guid>();
                    List<Guid> listItemGuids = new List<Guid>();
                    if (Document.Files.Count == 2 && Document.Files[0].Extension == ".xfdf")
                    {
                        NewList.Add(new NFFileRowViewModel(this, Document.Files[1], structureNodeGuids, listItemGuids));
                    }
                    else
                    {
                        NewList.Add(new NFFileRowViewModel(this, Document.Files[0], structureNodeGuids, listItemGuids));
                    }
                }
            }

            // The key chosen here must match the key that callers read back: ProjectActivated,
            // ReloadDocumentList and ReloadDocumentList2 each apply the same mode test before
            // indexing.
            if (FilterByProjectGuid)
            {
                RepositoryFileRowsMap.Add(ProjectGuid, NewList);
            }
            else
            {
                RepositoryFileRowsMap.Add(RepositoryGuid, NewList);
            }

            // The previous project list is removed so Add does not throw on a repeated load for
            // the same repository.
            if (RepositoryProjectsMap.ContainsKey(RepositoryGuid))
            {
                RepositoryProjectsMap.Remove(RepositoryGuid);
            }
            RepositoryProjectsMap.Add(RepositoryGuid,
                                      RepositoryService.GetProjects(
                                          InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                              MyStructureItemViewModel.
                                              Engine.EndpointNamePostfix, RepositoryGuid).ToList());

            return true;
        }

        /// <summary>
        /// Writes 500.0 to the pane-size setting and notifies LeftSideWidth, which reads that
        /// setting back; TopSideHeight gets no notification here.
        /// </summary>
        private void GuiReset(object Obj)
        {
            SystemService.SaveSetting("DocumentPaneTopSideHeight", 500.0);
            RaisePropertyChanged("LeftSideWidth");
        }

        /// <summary>
        /// Undo and redo can change what the commands may act on, so their predicates are
        /// re-evaluated.
        /// </summary>
        private void UndoRedoStateChanged(object Obj)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// The flag is ignored; CanAttachViaDialog reads
        /// InfrastructureClientService.AttachmentDialogIsActive directly when the commands are
        /// re-evaluated.
        /// </summary>
        private void AttachmentDialogShown(bool Shown)
        {
            UpdateCommandStates();
        }

        #endregion

        #region Core Methods

        private void OnAction()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            Mouse.OverrideCursor = null;
        }

        private bool CanAction()
        {
            return true;
        }

        /// <summary>
        /// Lets the user pick one or more files and imports each through ImportDocument, skipping
        /// .xfdf files that have a matching pdf in the same pick.
        /// </summary>
        private void OnAddDocuments()
        {
            string InitialDir = SystemService.GetStringSetting("AddDocumentPath",
                                                               Environment.GetFolderPath(
                                                                   Environment.SpecialFolder.Personal));
            // A saved start folder that no longer exists falls back to the user's documents
            // folder.
            if (!ZlpIOHelper.DirectoryExists(InitialDir))
            {
                InitialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            OpenFileDialog Dlg = new OpenFileDialog
                                 {
                                     Multiselect = true,
                                     Title = Strings.NFDocumentViewModel_OnAddDocuments_Dateien_wählen__Mehrfachauswahl_möglich_,
                                     InitialDirectory = InitialDir,
                                     RestoreDirectory = true
                                 };

            if (Dlg.ShowDialog() != DialogResult.OK)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            // The folder of the first chosen file becomes the start folder for the next add.
            SystemService.SaveSetting("AddDocumentPath", new ZlpFileInfo(Dlg.FileNames[0]).DirectoryName);

            foreach (string Filename in Dlg.FileNames)
            {
                bool IsNewDocument = false;
                // In a multi-file pick, an .xfdf is skipped when a .pdf with the same base name
                // (case-insensitive) is in the same pick; ImportDocument picks up an .xfdf lying
                // next to a pdf. Picking a.pdf with A.xfdf imports only a.pdf. A lone b.xfdf still
                // reaches ImportDocument, which returns false for it.
                if (Dlg.FileNames.Count() > 1)
                {
                    ZlpFileInfo FInfo = new ZlpFileInfo(Filename);
                    FInfo.Refresh();
                    if (FInfo.Extension == ".xfdf")
                    {
                        bool FoundPdf = false;
                        foreach (string ToCompareFilename in Dlg.FileNames.ToList())
                        {
                            ZlpFileInfo InnerFInfo = new ZlpFileInfo(ToCompareFilename);
                            InnerFInfo.Refresh();
                            if (InnerFInfo.Extension == ".pdf" &&
                                ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName).ToLower() ==
                                ZlpPathHelper.GetFileNameWithoutExtension(InnerFInfo.FullName).ToLower())
                            {
                                FoundPdf = true;
                                break;
                            }
                        }
                        if (FoundPdf)
                            continue;
                    }
                }
                ImportDocument(Filename, ref IsNewDocument);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Adding requires an active structure item that is editable.
        /// </summary>
        private bool CanAddDocuments()
        {
            return ((ActiveStructureItemViewModel != null) && (ActiveStructureItemViewModel.IsEditable));
        }

        /// <summary>
        /// Opens the attachment dialog for the single selected file. The dialog is fed through
        /// NFShowAttachmentDialogEvent, with the source repository equal to the target repository.
        /// </summary>
        private void OnAttachViaDialog()
        {
            DateTime? RefDate;
            RefDate = null;
            // Reference date rule: with AutoDateTimeForDocuments on (default),
            // DateForAttachedDocuments "LastAccess" (default) takes the file's FileLastWriteOn,
            // while "Now" or any other value takes the current time. With the setting off the date
            // stays null.
            if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
            {
                switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                {
                    case "Now":
                        RefDate = DateTime.Now;
                        break;
                    case "LastAccess":
                        RefDate = SelectedFileRow.File.FileLastWriteOn;
                        break;
                    default:
                        {
                            RefDate = DateTime.Now;
                            break;
                        }
                }
            }

            // The source text is built from a localized prefix, the file name and a closing
            // bracket; Title and SourceType come from the selected row's file.
            NFExtendedAttachmentInfo Info = new NFExtendedAttachmentInfo
                                            {
                                                EnginePostfix =
                                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                                        MyStructureItemViewModel.
                                                        Engine.EndpointNamePostfix,
                                                RepositoryGuid =
                                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                        Repository.Id,
                                                SourceRepositoryGuid =
                                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                        Repository.Id,
                                                ProjectGuid =
                                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                        Project.Id,
                                                FileGuid = SelectedFileRow.File.Id,
                                                AttachAsStructureNode = false,
                                                Title = SelectedFileRow.Filename,
                                                ReferenceDate = RefDate,
                                                SourceUri = Strings.NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__ + " " + SelectedFileRow.Filename + "]",
                                                SourceType = SelectedFileRow.File.Extension
                                            };

            EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(Info);
        }

        /// <summary>
        /// Needs the license flag, no attachment dialog already open, an editable active item, and
        /// exactly one selected row.
        /// </summary>
        private bool CanAttachViaDialog()
        {
            if (!(InfrastructureClientService.LicenseManager))
            {
                return false;
            }
            if (InfrastructureClientService.AttachmentDialogIsActive)
            {
                return false;
            }
            return ((ActiveStructureItemViewModel != null) && (ActiveStructureItemViewModel.IsEditable) &&
                    (SelectedRows.Count == 1));
        }

        /// <summary>
        /// Attaches every selected file as a structure node without a dialog, publishing one batch
        /// of infos through NFMultipleAttachSilentEvent.
        /// </summary>
        private void OnAttachToStructure()
        {
            List<NFExtendedAttachmentInfo> Infos = new List<NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> ParentNodes = new List<NFTreeNodeViewModel>();

            // Parent nodes are the current tree selection. Without a selection, the first child of
            // the first root is used; when that does not exist the list stays empty.
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any())
            {
                ParentNodes.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else
            {
                if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any())
                    if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any())
                    {
                        ParentNodes = new List<NFTreeNodeViewModel>()
                                      {
                                          InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].
                                              Children[0]
                                      };
                    }
            }

            // One info per selected row, each with its own reference date by the same rule as
            // OnAttachViaDialog. All infos share the same ParentNodes list instance.
            foreach (NFFileRowViewModel Row in SelectedRows)
            {
                DateTime? RefDate;
                RefDate = null;
                if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                {
                    switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                    {
                        case "Now":
                            RefDate = DateTime.Now;
                            break;
                        case "LastAccess":
                            RefDate = Row.File.FileLastWriteOn;
                            break;
                        default:
                            {
                                RefDate = DateTime.Now;
                                break;
                            }
                    }
                }

                NFExtendedAttachmentInfo Info = new NFExtendedAttachmentInfo
                                                {
                                                    EnginePostfix =
                                                        InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                                            MyStructureItemViewModel.
                                                            Engine.EndpointNamePostfix,
                                                    RepositoryGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Repository.Id,
                                                    SourceRepositoryGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Repository.Id,
                                                    ProjectGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Project.Id,
                                                    FileGuid = Row.File.Id,
                                                    ParentTreeNodes = ParentNodes,
                                                    AttachAsStructureNode = true,
                                                    ReferenceDate = RefDate
                                                };
                Infos.Add(Info);
            }

            // Published once for the whole selection rather than once per file.
            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(Infos);
        }

        /// <summary>
        /// Needs the license flag, an editable active item and at least one selected row.
        /// </summary>
        private bool CanAttachToStructure()
        {
            if (!(InfrastructureClientService.LicenseManager))
            {
                return false;
            }
            return ((ActiveStructureItemViewModel != null) && (ActiveStructureItemViewModel.IsEditable) &&
                    (SelectedRows.Count > 0));
        }

        /// <summary>
        /// Identical to OnAttachToStructure except that AttachAsStructureNode is false, so the
        /// files are attached as list items.
        /// </summary>
        private void OnAttachToList()
        {
            List<NFExtendedAttachmentInfo> Infos = new List<NFExtendedAttachmentInfo>();
            List<NFTreeNodeViewModel> ParentNodes = new List<NFTreeNodeViewModel>();

            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Any())
            {
                ParentNodes.AddRange(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else
            {
                if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.Any())
                    if (InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].Children.Any())
                    {
                        ParentNodes = new List<NFTreeNodeViewModel>()
                                      {
                                          InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes[0].
                                              Children[0]
                                      };
                    }
            }

            foreach (NFFileRowViewModel Row in SelectedRows)
            {
                DateTime? RefDate;
                RefDate = null;
                if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                {
                    switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                    {
                        case "Now":
                            RefDate = DateTime.Now;
                            break;
                        case "LastAccess":
                            RefDate = Row.File.FileLastWriteOn;
                            break;
                        default:
                            {
                                RefDate = DateTime.Now;
                                break;
                            }
                    }
                }

                NFExtendedAttachmentInfo Info = new NFExtendedAttachmentInfo
                                                {
                                                    EnginePostfix =
                                                        InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                                            MyStructureItemViewModel.
                                                            Engine.EndpointNamePostfix,
                                                    RepositoryGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Repository.Id,
                                                    SourceRepositoryGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Repository.Id,
                                                    ProjectGuid =
                                                        InfrastructureClientService.ActiveOpenStructureItemViewModel.
                                                            Project.Id,
                                                    FileGuid = Row.File.Id,
                                                    ParentTreeNodes = ParentNodes,
                                                    AttachAsStructureNode = false,
                                                    ReferenceDate = RefDate
                                                };
                Infos.Add(Info);
            }

            EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(Infos);
        }

        private bool CanAttachToList()
        {
            if (!(InfrastructureClientService.LicenseManager))
            {
                return false;
            }
            return ((ActiveStructureItemViewModel != null) && (ActiveStructureItemViewModel.IsEditable) &&
                    (SelectedRows.Count > 0));
        }

        /// <summary>
        /// Downloads the selected documents into a folder the user picks. The project's or
        /// repository's own workspace folder is refused, and the repository file watcher is
        /// switched off for the duration of the export.
        /// </summary>
        private void OnExportDocuments()
        {
            string ToDirectory = "";
            // Windows major version 6 or later gets the folder picker from the Windows API Code
            // Pack; older versions fall back to the WinForms FolderBrowserDialog.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Use ComDlg32 Vista native folder selection dialog
                CommonOpenFileDialog Dlg = new CommonOpenFileDialog
                {
                    Title = Strings.NFDocumentViewModel_OnExportDocuments_Export_Verzeichnis,
                    InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    RestoreDirectory = true,
                    IsFolderPicker = true
                };

                if (Dlg.ShowDialog() != CommonFileDialogResult.Ok) return;
                ToDirectory = Dlg.FileName;
            }
            else
            {
                FolderBrowserDialog Dlg = new FolderBrowserDialog
                {
                    Description = Strings.NFDocumentViewModel_OnExportDocuments_Export_Verzeichnis,
                    ShowNewFolderButton = true
                };

                if (Dlg.ShowDialog() != DialogResult.OK) return;
                ToDirectory = Dlg.SelectedPath;
            }

            // Exporting into the workspace itself ends the method without a message. The project's
            // workspace is compared only when the project keeps files in the file system; the
            // repository's workspace path is always compared. Both comparisons ignore case.
            if ((InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem) &&
                (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.ToLower() ==
                 ToDirectory.ToLower()))
            {
                return;
            }

            if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.FileWorkspacePath.ToLower() ==
                ToDirectory.ToLower())
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // The watcher is turned off before any file is written and turned back on in finally,
            // even when a download throws.
            try
            {
                RepositoryService.EnableFileWatcher(
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                        EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

                // Snapshot of the .xfdf files already under the target folder, compared by full
                // path ignoring case. A listing failure leaves the set empty.
                HashSet<string> ExistingXfdfFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    foreach (ZlpFileInfo ExistingFile in ZlpIOHelper.GetFiles(ToDirectory, "*.xfdf", System.IO.SearchOption.AllDirectories))
                    {
                        ExistingXfdfFiles.Add(ExistingFile.FullName);
                    }
                }
                catch
                {
                }

                // Only documents that DocumentService.Exists reports are downloaded; the others
                // are skipped without notice.
                foreach (NFFileRowViewModel Row in SelectedRows)
                {
                    if (DocumentService.Exists(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                MyStructureItemViewModel.
                                Engine.EndpointNamePostfix,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                            Row.File.Document))
                    {
                        DocumentService.Download(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                MyStructureItemViewModel.
                                Engine.EndpointNamePostfix,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                            Row.File.Document, ToDirectory, true);
                    }
                }

                // Every ".xfdf" file under the target folder, subfolders included, is then
                // deleted. Sidecars that were already there before the export are kept.
                // Delete failures are ignored file by file.
                try
                {
                    foreach (
                        ZlpFileInfo ZlpFileInfo in
                            ZlpIOHelper.GetFiles(ToDirectory, "*.xfdf", System.IO.SearchOption.AllDirectories))
                    {
                        if (ExistingXfdfFiles.Contains(ZlpFileInfo.FullName))
                            continue;
                        try
                        {
                            ZlpIOHelper.DeleteFile(ZlpFileInfo.FullName);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                RepositoryService.EnableFileWatcher(
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                        EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Only a selection is required; unlike delete and attach, read-only items can be exported.
        /// </summary>
        private bool CanExportDocuments()
        {
            return (SelectedRows.Count > 0);
        }

        /// <summary>
        /// Downloads the selected documents into the temp folder, zips every non-.xfdf file found
        /// there under its folder path, saves the archive to the chosen file, then deletes the temp
        /// copies that were zipped.
        /// </summary>
        private void OnExportToZip()
        {
            // Returns before the save dialog when nothing is selected.
            if (SelectedRows.Count == 0) return;

            SaveFileDialog Dlg = new SaveFileDialog
            {
                Title = Strings.NFDocumentViewModel_OnExportToZip_Exportdatei__ZIP_,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = @"ZIP (*.zip)|*.zip",
                FilterIndex = 1,
                RestoreDirectory = true,
                OverwritePrompt = true
            };

            if (Dlg.ShowDialog() != DialogResult.OK) return;

            List<string> Filenames = new List<string>();

            // The download target is the temp directory path itself; the zip entries are collected
            // from files found there.
            var DummyOutFile = ZlpPathHelper.GetTempDirectoryPath();

            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                RepositoryService.EnableFileWatcher(
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

                // Entry names are stored as UTF-8. ZIP64 is used only when sizes require it, a
                // negative ParallelDeflateThreshold turns off DotNetZip's parallel compression,
                // and both buffers are enlarged.
                using (ZipFile Zip = new ZipFile(Encoding.UTF8))
                    {
                        Zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        Zip.ParallelDeflateThreshold = -1;
                        Zip.BufferSize = 1000000;
                        Zip.CodecBufferSize = 1000000;

                        foreach (NFFileRowViewModel Row in SelectedRows)
                        {
                            if (DocumentService.Exists(
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                        MyStructureItemViewModel.
                                            Engine.EndpointNamePostfix,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                    Row.File.Document) &&
                                DocumentService.Download(
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.
                                        MyStructureItemViewModel.
                                            Engine.EndpointNamePostfix,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                    Row.File.Document, DummyOutFile, true))
                            {
                                // For each file of the document except .xfdf sidecars, the temp
                                // path is rebuilt from File.Name plus File.Extension. When the
                                // name contains backslashes, the part after the last one names the
                                // temp file and the part before it becomes the folder inside the
                                // zip. Name plans\floor1 with .pdf gives floor1.pdf in the temp
                                // folder, stored under plans in the archive.
                                foreach (NFFile File in Row.File.Document.Files)
                                {
                                    if (File.Extension.ToLower() != ".xfdf")
                                    {
                                        string Filename;
                                        int Separator = File.Name.LastIndexOf(@"\", StringComparison.InvariantCultureIgnoreCase);
                                        if (Separator >= 0)
                                        {
                                            Filename = ZlpPathHelper.Combine(DummyOutFile,
                                                File.Name.Substring(Separator + 1) + File.Extension);
                                        }
                                        else
                                        {
                                            Filename = ZlpPathHelper.Combine(DummyOutFile, File.Name + File.Extension);
                                        }
                                        // Only files actually present after the download are
                                        // added, and each is recorded for deletion after the
                                        // archive is saved.
                                        if (ZlpIOHelper.FileExists(Filename))
                                        {
                                            string DirectoryInZip = "";
                                            int LastBackslash = File.Name.LastIndexOf(@"\", StringComparison.InvariantCulture);
                                            if (LastBackslash >= 0)
                                            {
                                                DirectoryInZip = File.Name.Substring(0, LastBackslash);
                                            }

                                            Zip.AddFile(Filename, DirectoryInZip);

                                            Filenames.Add(Filename);
                                        }
                                    }
                                }
                            }
                        }

                        // Save writes the whole archive at once; the using block disposes the
                        // ZipFile before the temp copies are deleted.
                        Zip.Save(Dlg.FileName);
                    }

                    // Temp copies are deleted only after Save succeeded. A delete failure
                    // propagates, but the finally still turns the watcher back on.
                    foreach (string Filename in Filenames)
                    {
                        ZlpIOHelper.DeleteFile(Filename);
                    }
            }
            finally
            {
                RepositoryService.EnableFileWatcher(
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                        EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);

                Mouse.OverrideCursor = null;
            }
        }

        private bool CanExportToZip()
        {
            return (SelectedRows.Count > 0);
        }

        /// <summary>
        /// Asks for confirmation with a text that depends on the number of selected rows and on
        /// their total attachments, then deletes each row's repository record and stored file and
        /// lists the rows that could not be removed.
        /// </summary>
        private void OnDelete()
        {
            string Question = "";
            // For a single row, its nodes are loaded first when needed so AttachmentCount is
            // current, and the question names the file.
            if (SelectedRows.Count == 1)
            {
                if (!SelectedRows[0].NodesLoaded)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    SelectedRows[0].RefreshAttachedNodes();
                    Mouse.OverrideCursor = null;
                }
                if (SelectedRows[0].AttachmentCount == 0)
                {
                    Question = string.Format(
                        Strings.NFDocumentViewModel_OnDelete_Möchten_Sie_die_Datei___0___wirklich_aus_dem_Dokumentenspeicher_entfernen_,
                        SelectedRows[0].Filename);
                }
                else
                {
                    Question = string.Format(Strings.NFDocumentViewModel_OnDelete_, SelectedRows[0].Filename);
                }
            }
            else
            {
                // For several rows the attachment counts are summed after loading where needed.
                // Three rows with 0, 2 and 1 attachments give the multi-row text with 3 files and
                // 3 attachments.
                Mouse.OverrideCursor = Cursors.Wait;
                int Attachments = 0;
                foreach (NFFileRowViewModel Row in SelectedRows)
                {
                    if (!Row.NodesLoaded)
                    {
                        Row.RefreshAttachedNodes();
                    }
                    Attachments += Row.AttachmentCount;
                }
                Mouse.OverrideCursor = null;

                if (Attachments == 0)
                {
                    Question =
                        string.Format(
                            Strings.NFDocumentViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Dateien_wirklich_aus_dem_Dokumentenspeicher_entfernen_,
                            SelectedRows.Count);
                }
                else
                {
                    Question =
                        string.Format(Strings.NFDocumentViewModel_OnDelete_2,
                                      SelectedRows.Count, Attachments);
                }
            }

            // Nothing is deleted unless the user answers Yes.
            if (
                InfrastructureClientService.ShowMessageBox(Question,
                                                           Localizer.GetString("Manager.Module.Document",
                                                                               "ConfirmDeleteTitle"), NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.Yes) ==
                NFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                List<NFFileRowViewModel> FilesNotDeleted = new List<NFFileRowViewModel>();

                // Walks a copy, because removing rows from FileRows can change the SelectedRows
                // collection that the view keeps in step.
                foreach (NFFileRowViewModel Row in SelectedRows.ToList())
                {
                    // The repository record is deleted first, and only then the stored file. A row
                    // whose stored file does not exist is removed right away. A row whose stored
                    // file cannot be deleted stays in the list and is reported, as is a row whose
                    // record deletion fails.
                    if (RepositoryService.DeleteDocument(
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                            Row.File.Document.Id))
                    {
                        if (DocumentService.Exists(
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                Row.File.Document))
                        {
                            if (DocumentService.Delete(
                                InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                    Row.File.Document))
                            {
                                FileRows.Remove(Row);
                            }
                            else
                            {
                                FilesNotDeleted.Add(Row);
                            }
                        }
                        else
                        {
                            FileRows.Remove(Row);
                        }

                        if (!Row.NodesLoaded)
                        {
                            Row.RefreshAttachedNodes();
                        }
                    }
                    else
                    {
                        FilesNotDeleted.Add(Row);
                    }
                }

                // After the removals the first remaining row is selected through the setter; with
                // an empty list the selection is left as it was.
                FileRows.UpdateCollection();

                if (FileRows.Any())
                {
                    SelectedFileRow = FileRows[0];
                }

                Mouse.OverrideCursor = null;

                // One message lists every file that stayed, one per line, after two blank lines.
                if (FilesNotDeleted.Any())
                {
                    string Msg = Strings.NFDocumentViewModel_OnDelete_Folgende_Dateien_konnten_wegen_Zugriffsverletzungen__z_B__in_anderer_Applikation_noch_geöffnet__oder_aufgrund_anderer_technischer_Ursachen_nicht_gelöscht_werden_;
                    Msg += Environment.NewLine;
                    Msg += Environment.NewLine;
                    foreach (NFFileRowViewModel Row in FilesNotDeleted)
                    {
                        Msg += Row.Filename;
                        Msg += Environment.NewLine;
                    }
                    InfrastructureClientService.ShowMessageBox(Msg, Strings.NFDocumentViewModel_OnDelete_Fehler_beim_Löschen_von_Dateien,
                                                               NFMessageBoxButton.OK, NFMessageBoxImage.Stop);
                }
            }
        }

        /// <summary>
        /// With no active structure item, deletion is allowed as long as rows are selected; only an
        /// active item that is not editable blocks it.
        /// </summary>
        private bool CanDelete()
        {
            if ((ActiveStructureItemViewModel != null) && (!(ActiveStructureItemViewModel.IsEditable)))
            {
                return false;
            }
            if (SelectedRows.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the synchronous reload on the UI thread rather than the posted steps of
        /// ReloadDocumentList.
        /// </summary>
        private void OnRefresh()
        {
            ReloadDocumentList2(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id);
        }

        private bool CanRefresh()
        {
            return (InfrastructureClientService.ActiveOpenStructureItemViewModel != null);
        }

        /// <summary>
        /// Marks the module as loaded and visible in the shared module map; SubscribeToEvents and
        /// UnsubscribeFromEvents overwrite this entry later.
        /// </summary>
        public void Initialize()
        {
            InfrastructureClientService.LoadedModulesAndVisibility["NFDocumentModule"] = true;
        }

        /// <summary>
        /// Saves or restores the grid layout, then clears list, header, selection and refresh queue
        /// and disables the pane. The layout file is kept under the user's application data folder.
        /// </summary>
        public void Reset()
        {
            string TableLayoutFile = ZlpPathHelper.Combine(Environment.GetFolderPath(
                                                               Environment.
                                                                   SpecialFolder.ApplicationData),
                                                           "Elvobex\\Shell", "Nf7DocumentsTableLayout.dat");

            // A layout changed since the last Reset is written over the file. Otherwise a saved
            // layout is loaded, and a file the view cannot read is deleted so later resets do not
            // try it again.
            if (TableLayoutChanged)
            {
                using (System.IO.FileStream Stream = new ZlpFileInfo(TableLayoutFile).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(Stream);
                }
            }
            else
            {
                if (ZlpIOHelper.FileExists(TableLayoutFile))
                {
                    using (System.IO.FileStream Stream = new ZlpFileInfo(TableLayoutFile).OpenRead())
                    {
                        try
                        {
                            View.LoadTableLayout(Stream);
                        }
                        catch (Exception)
                        {
                            // The stream is closed before deleting, since the open read handle
                            // would block the delete; the using then disposes a stream that is
                            // already closed.
                            Stream.Close();
                            ZlpIOHelper.DeleteFile(TableLayoutFile);
                        }
                    }
                }
            }

            TableLayoutChanged = false;

            // Only the reference is cleared; the collection itself stays cached in
            // RepositoryFileRowsMap.
            FileRows = null;

            HeaderText = "";

            SelectedRows.Clear();
            lock (_LockObject4)
            {
                RefreshRows.Clear();
            }

            // Goes through the setter, so it clears the stored row only while SelectionEvents is
            // on.
            SelectedFileRow = null;

            IsBusy = false;
            IsEnabled = false;

            View.Reset();

            UpdateCommandStates();
        }

        /// <summary>
        /// UI-thread drain of the refresh queue. Each queued row refreshes its own data and then
        /// its attached nodes, and the queue is emptied while _LockObject4 is still held.
        /// </summary>
        public void DoRefreshRows()
        {
            if (RefreshRows.Count > 0)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                lock (_LockObject4)
                {
                    // Rows are walked directly, not through a snapshot; the lock keeps
                    // RefreshAttachments from adding to the list during the walk.
                    foreach (NFFileRowViewModel Row in RefreshRows)
                    {
                        Row.Refresh();
                        Row.RefreshAttachedNodes();
                    }
                    RefreshRows.Clear();
                }

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Stamps the active repository id and the Unchanged state on the selected document before
        /// publishing NFOpenDocumentEvent; only SelectedFileRow is opened.
        /// </summary>
        public void OnOpenDocument()
        {
            SelectedFileRow.File.Document.MyRepositoryId =
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
            SelectedFileRow.File.Document.State = NFEntityState.Unchanged;
            EventAggregator.GetEvent<NFOpenDocumentEvent>().Publish(SelectedFileRow.File.Document);
        }

        /// <summary>
        /// Requires at least one row in SelectedRows besides a selected row.
        /// </summary>
        public bool CanOpenDocument()
        {
            if ((SelectedFileRow == null) || (SelectedRows.Count == 0))
            {
                return false;
            }
            return true;
        }

        public void OnViewDocument()
        {
            SelectedFileRow.File.Document.MyRepositoryId =
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
            SelectedFileRow.File.Document.State = NFEntityState.Unchanged;
            EventAggregator.GetEvent<NFViewDocumentEvent>().Publish(SelectedFileRow.File.Document);
        }

        /// <summary>
        /// Blocked by either license flag and by file extensions the internal viewer does not
        /// accept.
        /// </summary>
        public bool CanViewDocument()
        {
            if ((SelectedFileRow == null) || (SelectedRows.Count == 0))
            {
                return false;
            }
            if (InfrastructureClientService.LicenseManager6)
            {
                return false;
            }
            if (InfrastructureClientService.ReaderModeByLicense)
            {
                return false;
            }
            if (!InfrastructureClientService.ValidInternalViewerFileType(SelectedFileRow.File.Extension))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Imports one file into the active repository and returns false whenever it stops early.
        /// Missing, locked and .xfdf files are rejected. On a name clash the user can overwrite,
        /// import a renamed copy or cancel. A pdf gets an .xfdf sidecar prepared in the temp
        /// folder. The document is then created or updated, saved, and uploaded when new, and the
        /// temp files are removed. IsNewDocument tells whether a new document was built.
        /// </summary>
        public bool ImportDocument(string Filename, ref bool IsNewDocument, bool DeleteAfterImport = false)
        {
            if (!ZlpIOHelper.FileExists(Filename))
            {
                return false;
            }

            // The cursor override is cleared so the message box shows the normal pointer; the
            // method returns without restoring it.
            if (NFSystemTools.IsFileLocked(Filename))
            {
                Mouse.OverrideCursor = null;
                InfrastructureClientService.ShowMessageBox(
                    string.Format(Strings.NFDocumentViewModel_ImportDocument_, Filename), Strings.NFDocumentViewModel_ImportDocument_Dateisperre,
                    NFMessageBoxButton.OK, NFMessageBoxImage.Stop);
                return false;
            }

            INFViewerController Ctrl = ServiceLocator.Current.GetInstance<INFViewerController>();

            bool IsNew = true;
            string Xfdf = "";

            NFDocument Document = null;

            bool Exists = false;

            ZlpFileInfo FInfo = new ZlpFileInfo(Filename);
            FInfo.Refresh();

            // Sidecar files are never imported on their own; they only come in together with their
            // pdf.
            if (FInfo.Extension.ToLower() == ".xfdf")
            {
                return false;
            }

            // The lookup uses the base name and the extension in the active project's repository.
            // C:\in\plan.pdf is looked up as plan with .pdf.
            NFFile ExistingFile =
                RepositoryService.GetFileByFilename(
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                    ZlpPathHelper.GetFileNameWithoutExtension(FInfo.Name),
                    FInfo.Extension);
            if (ExistingFile != null)
            {
                // With no existing file IsNew stays true. Otherwise FileUploadNeccessary sets
                // IsNew and, by ref, Exists, and the user is asked only when both are true.
                IsNew = DocumentService.FileUploadNeccessary(
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
                    FInfo, ExistingFile, ref Exists);

                if (IsNew)
                {
                    // The cursor is dropped while the box is open and set back to the wait cursor
                    // afterwards, as at every prompt in this method.
                    if (Exists)
                    {
                        string Msg =
                            string.Format(Strings.NFDocumentViewModel_ImportDocument_2,
                                          FInfo.Name);

                        Mouse.OverrideCursor = null;

                        NFMessageBoxResult Result =
                                       InfrastructureClientService.ShowMessageBox(Msg, Strings.NFDocumentViewModel_ImportDocument_Datei_existiert_bereits,
                                           NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Information,
                                           NFMessageBoxResult.Cancel);

                        Mouse.OverrideCursor = Cursors.Wait;

                        // Cancel aborts the import. Yes falls through and imports under the
                        // original name. No searches for a free name.
                        if (Result == NFMessageBoxResult.Cancel)
                        {
                            return false;
                        }

                        if (Result == NFMessageBoxResult.No)
                        {
                            // The counter starts at 1 and grows until neither the repository nor
                            // the source folder has the name. If plan_1 is taken in the
                            // repository, plan.pdf becomes plan_2.pdf in the source file's folder.
                            int Counter = 1;
                            string NewFilename = "";
                            string NewFilenamePath = "";
                            do
                            {
                                NewFilename = ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName) + "_" +
                                              Counter.ToString(CultureInfo.InvariantCulture);
                                NewFilenamePath = FInfo.DirectoryName + "\\" + NewFilename + FInfo.Extension;
                                Counter++;
                            } while (
                                RepositoryService.FileExists(
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, NewFilename,
                                    FInfo.Extension) ||
                                ZlpIOHelper.FileExists(NewFilenamePath));

                            Msg = string.Format(Strings.NFDocumentViewModel_ImportDocument_3, NewFilename + FInfo.Extension);

                            Mouse.OverrideCursor = null;

                            Result = InfrastructureClientService.ShowMessageBox(Msg, Strings.NFDocumentViewModel_ImportDocument_Bestätigung,
                                NFMessageBoxButton.YesNo, NFMessageBoxImage.Information, NFMessageBoxResult.No);

                            Mouse.OverrideCursor = Cursors.Wait;

                            if (Result == NFMessageBoxResult.No)
                            {
                                return false;
                            }

                            try
                            {
                                // The source is copied to the new name in its own folder, together
                                // with a same-named .xfdf if one sits beside it. FInfo then points
                                // at the copy, so all later steps import the copy.
                                ZlpIOHelper.CopyFile(FInfo.FullName, NewFilenamePath, true);

                                Xfdf = NFFileInfo.GetFilenameWithExtension(FInfo.FullName, ".xfdf");
                                if (ZlpIOHelper.FileExists(Xfdf))
                                {
                                    ZlpIOHelper.CopyFile(Xfdf, NFFileInfo.GetFilenameWithExtension(NewFilenamePath, ".xfdf"), true);
                                }

                                FInfo = new ZlpFileInfo(NewFilenamePath);
                                FInfo.Refresh();
                            }
                            catch (Exception Exc)
                            {
                                LogAndShowNonCriticalError(Exc);
                                return false;
                            }
                        }
                    }
                }
            }

            // From here on Xfdf only ever holds a path in the temp folder, so the cleanup at the
            // end never deletes a sidecar in the source folder.
            Xfdf = "";
            // Only pdfs get a sidecar. Without an .xfdf beside the pdf, the pdf is copied to the
            // temp folder, the viewer controller generates an .xfdf from the copy, and the temp
            // pdf is deleted. Xfdf keeps the generated path, or empty when generation failed.
            if (FInfo.Extension.ToLower() == ".pdf")
            {
                Xfdf = NFFileInfo.GetFilenameWithExtension(FInfo.FullName, ".xfdf");
                if (!ZlpIOHelper.FileExists(Xfdf))
                {
                    string FilenamePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), FInfo.Name);
                    // When the project keeps files in the file system and the source lies under
                    // its workspace path (prefix compared ignoring case), the temp copy mirrors
                    // the relative path. Workspace C:\ws and source C:\ws\a\plan.pdf give
                    // a\plan.pdf under the temp folder, with a missing subfolder created.
                    if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem && !string.IsNullOrWhiteSpace(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath) && !string.IsNullOrWhiteSpace(FInfo.DirectoryName) && FInfo.FullName.ToLower().StartsWith(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.ToLower()))
                    {
                        string DestRelativeFilename = FInfo.FullName.Substring(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.Length);
                        if (DestRelativeFilename.StartsWith("\\"))
                            DestRelativeFilename = DestRelativeFilename.Substring(1);
                        FilenamePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), DestRelativeFilename);
                        ZlpFileInfo DestFileStruct = new ZlpFileInfo(FilenamePath);
                        DestFileStruct.Refresh();
                        if (!ZlpIOHelper.DirectoryExists(DestFileStruct.DirectoryName))
                        {
                            ZlpIOHelper.CreateDirectory(DestFileStruct.DirectoryName);
                        }
                    }

                    try
                    {
                        ZlpIOHelper.CopyFile(FInfo.FullName, FilenamePath, true);
                    }
                    catch (Exception Exc)
                    {
                        LogAndShowNonCriticalError(Exc);
                        return false;
                    }

                    ZlpFileInfo FileInfo = new ZlpFileInfo(FilenamePath);
                    FileInfo.Refresh();
                    // CreateXfdf is given the temp copy, so the generated sidecar lands next to it
                    // in the temp folder.
                    if (Ctrl.CreateXfdf(FileInfo.FullName))
                    {
                        Xfdf = NFFileInfo.GetFilenameWithExtension(FileInfo.FullName, ".xfdf");
                    }
                    else
                    {
                        Xfdf = "";
                    }

                    ZlpIOHelper.DeleteFile(FilenamePath);
                }
                else
                {
                    // An existing sidecar is copied into the temp folder under the pdf's name with
                    // .xfdf, mirroring the workspace-relative path in the same way, and Xfdf then
                    // points at that copy.
                    string FilenamePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(),
                                                                FInfo.Name);
                    FilenamePath = NFFileInfo.GetFilenameWithExtension(FilenamePath, ".xfdf");
                    if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem && !string.IsNullOrWhiteSpace(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath) && !string.IsNullOrWhiteSpace(FInfo.DirectoryName) && FInfo.FullName.ToLower().StartsWith(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.ToLower()))
                    {
                        string DestRelativeFilename = FInfo.FullName.Substring(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath.Length);
                        if (DestRelativeFilename.StartsWith("\\"))
                            DestRelativeFilename = DestRelativeFilename.Substring(1);
                        FilenamePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), DestRelativeFilename);
                        ZlpFileInfo DestFileStruct = new ZlpFileInfo(FilenamePath);
                        DestFileStruct.Refresh();
                        if (!ZlpIOHelper.DirectoryExists(DestFileStruct.DirectoryName))
                        {
                            ZlpIOHelper.CreateDirectory(DestFileStruct.DirectoryName);
                        }
                    }

                    try
                    {
                        ZlpIOHelper.CopyFile(Xfdf, FilenamePath, true);
                    }
                    catch (Exception Exc)
                    {
                        LogAndShowNonCriticalError(Exc);
                        return false;
                    }

                    Xfdf = FilenamePath;
                }
            }

            // Document is passed by ref and stays null unless this call sets it; the branch below
            // depends on whether it did.
            RepositoryService.FileUploadNeccessary(
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                FInfo, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath, ref Document);

            // Even when no upload seemed needed, a document that was found is treated as new when
            // DocumentService.Exists does not find its content in storage.
            if (!IsNew && Document != null)
            {
                IsNew = !DocumentService.Exists(
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, Document);
            }

            // Builds a new document around the file, with the project id set only for projects
            // that keep files in the file system. The title is the file name with its extension,
            // and the page count comes from the viewer controller.
            if (Document == null)
            {
                NFFile File = NFFile.GetInstance(FInfo, IsNew, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath);
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                    File.MyProjectId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                SystemService.SetFileSource(File);
                // Page count is read from FInfo, which after a rename is the renamed copy.
                File.PageCount = Ctrl.GetPageCount(FInfo.FullName);
                Document = NFDocument.GetInstance();
                Document.Title = FInfo.Name;
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                    Document.MyProjectId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                Document.AddFile(File);

                if (!string.IsNullOrWhiteSpace(Xfdf) && ZlpIOHelper.FileExists(Xfdf))
                {
                    ZlpFileInfo XfdfInfo = new ZlpFileInfo(Xfdf);
                    XfdfInfo.Refresh();

                    string TargetDir = ZlpPathHelper.GetTempDirectoryPath();
                    // One trailing backslash is trimmed before the temp folder is used as the
                    // sidecar's base path, so C:\Temp\ becomes C:\Temp.
                    if (TargetDir.EndsWith("\\"))
                        TargetDir = TargetDir.Substring(0, TargetDir.Length - 1);

                    NFFile XFile = NFFile.GetInstance(XfdfInfo, IsNew, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem, TargetDir);
                    if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                        XFile.MyProjectId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                    SystemService.SetFileSource(XFile);
                    Document.AddFile(XFile);
                }

                IsNewDocument = true;
                // The new row is added to the current FileRows, and so also to the list cached for
                // it.
                FileRows.Add(new NFFileRowViewModel(this, File, null, null));
            }
            else
            {
                // Updates the document that was found: the file whose extension equals the
                // imported file's lower-cased extension is refreshed with a new page count, and
                // the sidecar is refreshed only when the document already has one and a temp
                // sidecar was prepared.
                if (Document.Files.Any())
                {
                    NFFile File = Document.Files.FirstOrDefault(n => n.Extension == FInfo.Extension.ToLower());
                    if (File != null)
                    {
                        File.Refresh(FInfo, IsNew, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FileWorkspacePath);
                        File.PageCount = Ctrl.GetPageCount(FInfo.FullName);
                    }

                    NFFile XFile = Document.Files.FirstOrDefault(n => n.Extension == ".xfdf");
                    if (XFile != null && !string.IsNullOrWhiteSpace(Xfdf) && ZlpIOHelper.FileExists(Xfdf))
                    {
                        ZlpFileInfo XfdfInfo = new ZlpFileInfo(Xfdf);
                        XfdfInfo.Refresh();

                        string TargetDir = ZlpPathHelper.GetTempDirectoryPath();
                        if (TargetDir.EndsWith("\\"))
                            TargetDir = TargetDir.Substring(0, TargetDir.Length - 1);

                        XFile.Refresh(XfdfInfo, IsNew, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem, TargetDir);
                    }

                    // Only an Unchanged document becomes Modified; Added or Modified documents
                    // keep their state for the save below.
                    if (Document.State == NFEntityState.Unchanged)
                    {
                        Document.State = NFEntityState.Modified;
                    }

                    // The visible row is found by the document's first file id. SingleOrDefault
                    // throws when more than one row carries that id.
                    NFFileRowViewModel Row =
                        FileRows.Where(n => n.File.Id == Document.Files[0].Id).SingleOrDefault();
                    if (Row != null)
                    {
                        Row.Node = Document.Files[0];
                        Row.Refresh();
                    }
                }

                IsNewDocument = false;
            }

            // Content is uploaded only when the file counts as new and the save returned Ok.
            if (RepositoryService.SaveDocument(
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                    EndpointNamePostfix,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, Document,
                true, true) == NFSaveResult.Ok)
            {
                if (IsNew)
                {
                    DocumentService.Upload(
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                            EndpointNamePostfix,
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, Document);
                }
            }

            // When nothing new was uploaded, a notice naming the file is shown; the import still
            // returns true.
            if (!IsNew)
            {
                string Msg =
                    string.Format(Strings.NFDocumentViewModel_ImportDocument_4,
                                  FInfo.Name);

                Mouse.OverrideCursor = null;

                InfrastructureClientService.ShowMessageBox(Msg, Strings.NFDocumentViewModel_ImportDocument_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);

                Mouse.OverrideCursor = Cursors.Wait;
            }

            // The temp sidecar is removed once the document has been saved.
            if (!string.IsNullOrWhiteSpace(Xfdf) && ZlpIOHelper.FileExists(Xfdf))
            {
                ZlpIOHelper.DeleteFile(Xfdf);
            }

            // The source file is deleted only on request. A failure is logged and shown but does
            // not change the result.
            if (DeleteAfterImport)
            {
                try
                {
                    ZlpIOHelper.DeleteFile(Filename);
                }
                catch (Exception Exc)
                {
                    LogAndShowNonCriticalError(Exc);
                }
            }

            return true;
        }

        /// <summary>
        /// Passes the active repository and project with the nodes, and a fixed false flag, to the
        /// cut-copy-paste manager; Cut selects cut instead of copy.
        /// </summary>
        public void CopyNodesToClipboard(IList<NFNode> Nodes, bool Cut = false)
        {
            CutCopyPasteManager.CopyNodesToClipboard(
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, Nodes, false, Cut);
        }

        /// <summary>
        /// Saves the whole document the file belongs to; a file without a Document is ignored.
        /// </summary>
        public void Save(NFFile File)
        {
            if (File.Document != null)
            {
                RepositoryService.SaveDocument(
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.
                        EndpointNamePostfix,
                    InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, File.Document,
                    true, true);
            }
        }

        /// <summary>
        /// Must be called after anything a Can predicate reads changes (selection, active item,
        /// license or dialog state), since the DelegateCommands do not requery on their own. It
        /// also re-notifies the separator and attach-menu visibility.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)AddDocumentsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OpenDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ViewDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachViaDialogCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachToStructureCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachToListCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ExportDocumentsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ExportToZipCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)RefreshCommand).RaiseCanExecuteChanged();

            RaisePropertyChanged("ShowSeparator1");
            RaisePropertyChanged("ShowSeparator2");
            RaisePropertyChanged("ShowSeparator3");
            RaisePropertyChanged("ShowSeparator4");
            RaisePropertyChanged("ShowAttachMenu");
        }

        /// <summary>
        /// Subscribes the project, attachment, reload and selection events once; the
        /// _SubscribedToEvents flag makes repeated calls return at once. It ends with a Reset and
        /// records in the shared module map whether the view is shown.
        /// </summary>
        public override void SubscribeToEvents()
        {
            if (_SubscribedToEvents)
            {
                return;
            }
            
            base.SubscribeToEvents();
            
            #region Events

            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Subscribe(UndoRedoStateChanged,
                                                                              ThreadOption.UIThread);

            EventAggregator.GetEvent<NFDeleteRepositoryFromDocumentListsEvent>().Subscribe(
                DeleteRepositoryFromDocumentLists, ThreadOption.UIThread);

            // Reload and attachment refresh run on background threads, which is why their handlers
            // post all view and cursor work through the UI dispatcher.
            EventAggregator.GetEvent<NFReloadDocumentListEvent>().Subscribe(ReloadDocumentList,
                                                                            ThreadOption.BackgroundThread);

            EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Subscribe(RefreshAttachments,
                                                                            ThreadOption.BackgroundThread);

            EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Subscribe(SelectAndShowDocument,
                                                                               ThreadOption.UIThread);

            EventAggregator.GetEvent<NFGuiResetEvent>().Subscribe(GuiReset, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Subscribe(AttachmentDialogShown,
                                                                               ThreadOption.UIThread);

            #endregion

            // Set before the Reset below, so the flag is already true even if Reset throws.
            _SubscribedToEvents = true;

            // Subscribing clears the list, so the pane stays empty and disabled until the next
            // ProjectActivated. The ViewVisible setter calls ProjectActivated right after
            // subscribing.
            ResetSecondaryViews(null);
            InfrastructureClientService.LoadedModulesAndVisibility["NFDocumentModule"] = View != null && !View.Hidden();
        }

        /// <summary>
        /// Mirror of SubscribeToEvents: it returns at once when nothing is subscribed, removes the
        /// same nine handlers, resets the view and marks the module as not visible.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            if (!_SubscribedToEvents)
            {
                return;
            }
            
            base.UnsubscribeFromEvents();

            #region Events

            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);

            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);

            EventAggregator.GetEvent<NFUndoRedoStateChangedEvent>().Unsubscribe(UndoRedoStateChanged);

            EventAggregator.GetEvent<NFDeleteRepositoryFromDocumentListsEvent>().Unsubscribe(
                DeleteRepositoryFromDocumentLists);

            EventAggregator.GetEvent<NFReloadDocumentListEvent>().Unsubscribe(ReloadDocumentList);

            EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Unsubscribe(RefreshAttachments);

            EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Unsubscribe(SelectAndShowDocument);

            EventAggregator.GetEvent<NFGuiResetEvent>().Unsubscribe(GuiReset);

            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Unsubscribe(AttachmentDialogShown);

            #endregion

            _SubscribedToEvents = false;
            
            ResetSecondaryViews(null);
            InfrastructureClientService.LoadedModulesAndVisibility["NFDocumentModule"] = false;
        }

        /// <summary>
        /// GetSettings and SaveSettings do no work here, so the calls from the constructor and from
        /// AllProjectsClosed have no effect beyond the call itself.
        /// </summary>
        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}
