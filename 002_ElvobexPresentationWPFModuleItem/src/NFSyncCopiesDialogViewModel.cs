/*
 * Drives a read-only dialog that shows the sync copies of one node as a tree. Initialize marks the
 * dialog active and announces it, clears old state and subscribes to the close events. It then
 * takes the active project structure view model and either loads the controller's NodeForDialog or
 * closes the view at once. LoadData hangs every other member of the node's sync group under a head
 * row for the node, and gives each member a child row for its parent structure node or project.
 * The grid's column layout is read from a file in the user's application-data folder while
 * loading, and written back in Clear when the view has flagged a change. Almost all
 * INFItemsViewModel members are empty or report false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Linq;
using System.Collections.Specialized;
using System.Windows;
using Elvobex.Common;
using System.IO;
using System.Windows.Controls;
using System.Collections;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// The shared creation policy makes the MEF container hand the same instance to every importer.
    /// Rows and flags therefore outlive a closed dialog, and Initialize has to reset them through
    /// Clear.
    /// </summary>
    [Export(typeof(NFSyncCopiesDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSyncCopiesDialogViewModel : NFViewModel, INFItemsViewModel
    {
        /// <summary>
        /// Guards the unsubscribe so that a repeated Dispose call does not unsubscribe the event
        /// handlers a second time.
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// Every collection is created empty here so that bindings never meet null. Controllers
        /// come from the global ServiceLocator, so the container must be set up before this part is
        /// created.
        /// </summary>
        public NFSyncCopiesDialogViewModel()
            : base(true)
        {
            SelectionEvents = true;
            RefreshEventsAllowed = true;
            IgnoreFocusedRowEvent = false;
            TableLayoutChanged = false;
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            SyncCopiesController = ServiceLocator.Current.GetInstance<INFSyncCopiesController>();
            Rows = new ObservableCollection<NFItemRowViewModel>();
            SelectedRows = new ObservableCollection<NFItemRowViewModel>();
            RelationColumns = new NFObservableCollection<NFRelationColumnViewModel>();
            RelationColumnDummy = null;
            RelationColumnDummyCategory = null;
            NoRelationColumnCategory = null;
            Property1Items = new NFObservableCollection<NFTagItem>();
            Property3Items = new NFObservableCollection<NFTagItem>();
            Property5Items = new NFObservableCollection<NFTagItem>();

            // Both commands can always execute. NotImplementedCommand does nothing when run.
            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);

            CancelCommand = new DelegateCommand(OnCancel, CanCancel);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // Removes the two handlers that SubscribeToEvents attached, so the shared
                    // event aggregator no longer calls into this instance.
                    UnsubscribeFromEvents();
                }
            }

            _Disposed = true;

            // If there is a base class, call the base class's Dispose method.
            base.Dispose(disposing);
        }

        private bool _SelectionEvents;

        public bool SelectionEvents
        {
            get => _SelectionEvents; set => _SelectionEvents = value;
        }

        private bool _PreventSelectionEvents;

        /// <summary>
        /// When true, changing SelectedRow still updates the property and command states but does
        /// not select the row's node in the structure tree.
        /// </summary>
        public bool PreventSelectionEvents
        {
            get => _PreventSelectionEvents; set => _PreventSelectionEvents = value;
        }

        /// <summary>
        /// Re-entrancy guard for the SelectedRow setter. While it is true, any assignment to
        /// SelectedRow is dropped without effect.
        /// </summary>
        public bool IgnoreFocusedRowEvent { get; set; }

        public bool SortEventAllowed { get; set; }

        public bool RefreshEventsAllowed { get; set; }

        public bool PopulatingTable { get; set; }

        public INFItemsView View { get; set; }

        public INFSyncCopiesController SyncCopiesController { get; private set; }

        public INFProjectStructureViewModel ProjectStructureViewModel { get; set; }

        private NFItemRowViewModel _SelectedRow;

        /// <summary>
        /// Assigning the same row again does nothing. A new row is stored and announced, and its
        /// node is selected elsewhere unless PreventSelectionEvents is set.
        /// </summary>
        public NFItemRowViewModel SelectedRow
        {
            get { return _SelectedRow; }
            set
            {
                if (!IgnoreFocusedRowEvent)
                {
                    if (value != _SelectedRow)
                    {
                        // The guard is raised before PropertyChanged fires, so a grid that writes
                        // the focused row back during the notification cannot recurse into this
                        // setter.
                        IgnoreFocusedRowEvent = true;

                        try
                        {
                            _SelectedRow = value;

                            RaisePropertyChanged("SelectedRow");

                            if (!PreventSelectionEvents)
                            {
                                if (value != null)
                                {
                                    InfrastructureClientService.FindAndSelectNode(_SelectedRow.Node, false);
                                }
                            }

                            // Clearing the selection to null skips the command refresh.
                            if (_SelectedRow != null)
                            {
                                UpdateCommandStates();
                            }

                            // The guard is lowered on both the normal path and the exception path.
                            // Without this, a failure in node selection would leave the setter
                            // ignoring every later change. The exception is swallowed and
                            // _SelectedRow keeps the new value.
                            IgnoreFocusedRowEvent = false;
                        }
                        catch (Exception ex)
                        {
                            IgnoreFocusedRowEvent = false;
                        }
                    }
                }
            }
        }

        public ObservableCollection<NFItemRowViewModel> Rows { get; set; }

        private bool _ContextIsStructureNode;

        public bool ContextIsStructureNode
        {
            get => _ContextIsStructureNode; set
            {
                if (value != _ContextIsStructureNode)
                {
                    _ContextIsStructureNode = value;
                    RaisePropertyChanged("ContextIsStructureNode");
                }
            }
        }

        public bool TableLayoutChanged { get; set; }

        public ObservableCollection<NFItemRowViewModel> SelectedRows { get; set; }

        public NFObservableCollection<NFRelationColumnViewModel> RelationColumns { get; set; }

        public NFRelationColumn RelationColumnDummy { get; set; }

        public NFCategory RelationColumnDummyCategory { get; set; }

        public NFCategory NoRelationColumnCategory { get; set; }

        public NFObservableCollection<NFTagItem> Property1Items { get; set; }

        public NFObservableCollection<NFTagItem> Property3Items { get; set; }

        public NFObservableCollection<NFTagItem> Property5Items { get; set; }

        private NFSortingState _CategorySortingState;

        private NFSortingState _ReferencedOnSortingState;

        private NFSortingState _TitleSortingState;

        /// <summary>
        /// Always reads as null and throws away any assigned value, so nothing can bind a delete
        /// action in this dialog.
        /// </summary>
        public ICommand DeleteCommand { get => null; set => _ = value; }

        public ICommand NotImplementedCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Writes the layout before Rows is emptied, since View serializes the table it currently
        /// shows, then resets rows, selection, context and the layout flag.
        /// </summary>
        private void Clear()
        {
            #region Speicherort ermitteln und wenn neue Spaltentitel gemacht worden sind speichern

            if (TableLayoutChanged)
            {
                // Copies the stream returned by View.SaveTableLayout into the layout file under
                // the ApplicationData folder. The same path is read back in LoadData.
                using (FileStream Fs = new ZlpFileInfo(ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", @"Nf7SyncCopiesTableLayout.dat")).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(Fs);
                }
            }

            #endregion Speicherort ermitteln und wenn neue Spaltentitel gemacht worden sind speichern

            // Als erstes um CPU zu sparen: Clear aufrufen, bevor die alten Rows im Dictionary noch gefunden werden
            Rows.Clear();

            // Goes through the SelectedRow setter. If IgnoreFocusedRowEvent happens to be true at
            // this moment, the old selection is kept.
            SelectedRow = null;

            ProjectStructureViewModel = null;

            // Reset so the next Clear only saves again if the view flags a new layout change.
            TableLayoutChanged = false;
        }

        /// <summary>
        /// Builds the tree for one node. A null node leaves the dialog empty after Clear.
        /// </summary>
        private void LoadData(NFNode Node)
        {
            Clear();

            if (Node == null) return;

            #region Bei Bedarf das Spaltenlayout laden

            // Must match the path used when saving in Clear.
            string FilePath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", @"Nf7SyncCopiesTableLayout.dat");

            if (ZlpIOHelper.FileExists(FilePath))
            {
                using (FileStream FsIn = new ZlpFileInfo(FilePath).OpenRead())
                {
                    try
                    {
                        View.LoadTableLayout(FsIn);
                    }
                    catch (Exception ex)
                    {
                        // The stream is closed before the delete so the file handle is released. A
                        // layout that cannot be loaded is removed, and the next opening falls back
                        // to the view's default columns instead of failing again.
                        FsIn.Close();

                        ZlpIOHelper.DeleteFile(FilePath);
                    }
                }
            }

            #endregion Bei Bedarf das Spaltenlayout laden

            // Rows[0] is the head row for the node itself and has no parent row. Every other row
            // of the dialog is nested beneath it.
            Rows.Add(new NFItemRowViewModel(this, null, Node));

            ContextIsStructureNode = Node is NFStructureNode;

            // Both sync group queries use the endpoint postfix, repository id and project id of
            // the active open structure item, together with the node's SyncGroup.
            IList<NFStructureNode> SyncGroupStructureNodes = RepositoryService.GetSyncGroupStructureNodes(
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                Node.SyncGroup);

            IList<NFListItem> SyncGroupListItems = RepositoryService.GetSyncGroupListItems(
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                Node.SyncGroup);

            // Im letzten Schritt werden die Knoten des Systems geladen, die referenziert werden
            if (SyncGroupStructureNodes.Count + SyncGroupListItems.Count >= 2)
            {
                // A group needs at least two members to have any copy. For example, 1 structure
                // node plus 0 list items gives 1, so Rows is emptied and the dialog stays blank. 1
                // plus 1 gives 2, so the tree is built.
                foreach (NFStructureNode StructureNode in SyncGroupStructureNodes)
                {
                    // Each loaded node is stamped with the active repository id before a row is
                    // built on it.
                    StructureNode.MyRepositoryId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                    // The node itself already has the head row, so it is skipped. The check
                    // compares Id values, not references.
                    if (StructureNode.Id != Node.Id)
                    {
                        // Im letzten Schritt der Kopfknoten festgelegt
                        NFItemRowViewModel StructureNodeRow = new NFItemRowViewModel(this, Rows[0], StructureNode);

                        // A node with a parent id gets its parent structure node as a child row.
                        // Otherwise a node with a ProjectId gets its project as a child row. A
                        // node with neither gets no context row.
                        if (StructureNode.StructureNodeParentId != null)
                        {
                            NFStructureNode ParentStructureNode = RepositoryService.GetStructureNode(
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                (Guid)StructureNode.StructureNodeParentId,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                false,
                                true);
                            ParentStructureNode.MyRepositoryId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                            StructureNodeRow.Children.Add(new NFItemRowViewModel(this, StructureNodeRow, ParentStructureNode));
                        }
                        else if (StructureNode.ProjectId != null)
                        {
                            NFProject ParentProject = RepositoryService.GetProject(
                                 InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                 InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                 (Guid)StructureNode.ProjectId,
                                 false,
                                 false,
                                 false,
                                 false,
                                 false,
                                 false,
                                 false);
                            ParentProject.MyRepositoryId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                            StructureNodeRow.Children.Add(new NFItemRowViewModel(this, StructureNodeRow, ParentProject));
                        }

                        // The member row is attached to the head row only after its context child
                        // has been added.
                        Rows[0].Children.Add(StructureNodeRow);
                    }
                }
            }
            else
            {
                // With Rows empty, the list-item loop below adds nothing because of its Rows.Any
                // check. The parent-map request is still sent.
                Rows.Clear();
            }

            #region In den nächsten Schritten die Parents aller gefundenen SyncGroupListItems ermitteln

            // SyncGroupListItems-Guids in einem Array zusammenfassen, damit man sie an die REST-Services übergeben kann
            List<Guid> ChildGuidList = SyncGroupListItems.Select(ListItem => ListItem.Id).ToList();

            // Nun die Parent-Guids holen
            IDictionary<Guid, Guid> ChildParentGuidMap = RepositoryService.GetParentStructureNodeMap(
                 InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                 InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                 ChildGuidList);

            // Nun die SyncGroupListItems am Headnode schäfferln
            foreach (NFListItem ListItem in SyncGroupListItems)
            {
                // ChildParentGuidMap is fetched in one call for all list item ids and maps a list
                // item id to its parent structure node id. Items missing from the map get a row
                // with no parent child row.
                ListItem.MyRepositoryId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                // Skips the node's own entry when the node is a list item. Also skips everything
                // when the group was too small and Rows was cleared.
                if (ListItem.Id != Node.Id && Rows.Any())
                {
                    NFItemRowViewModel ListItemRow = new NFItemRowViewModel(this, Rows[0], ListItem);

                    if (ChildParentGuidMap.ContainsKey(ListItem.Id))
                    {
                        NFStructureNode ParentStructureNode = RepositoryService.GetStructureNode(
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                            InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                            ChildParentGuidMap[ListItem.Id],
                            false,
                            false,
                            false,
                            false,
                            false,
                            false,
                            false,
                            false,
                            true);
                        ParentStructureNode.MyRepositoryId = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;

                        ListItemRow.Children.Add(new NFItemRowViewModel(this, ListItemRow, ParentStructureNode));
                    }

                    Rows[0].Children.Add(ListItemRow);
                }
            }
            #endregion In den nächsten Schritten die Parents aller gefundenen SyncGroupListItems ermitteln

            // Sorting is enabled only once the tree is filled, so no sort event fires against a
            // half-built tree.
            SortEventAllowed = true;

            // Expands every level so each copy and its parent context are visible at once.
            View.ExpandAll();
        }

        /// <summary>
        /// Handler for NFCloseSyncCopiesDialogEvent. The object parameter matches the event payload
        /// and is ignored. A failing Close is swallowed because the view may already be gone.
        /// </summary>
        private void CloseSyncCopiesDialog(object Obj = null)
        {
            try
            {
                View.Close();
            }
            catch
            {
                // Kein Problem, den Dialog gibt es nicht mehr
            }
        }

        /// <summary>
        /// Handler for NFAllProjectsClosedEvent. It closes the dialog the same way, since its rows
        /// refer to nodes of the closed projects.
        /// </summary>
        private void AllProjectsClosed(object Obj = null)
        {
            try
            {
                View.Close();
            }
            catch
            {
                // Kein Problem, den Dialog gibt es nicht mehr
            }
        }

        private void OnNotImplemented()
        {
        }

        private bool CanNotImplemented()
        {
            return true;
        }

        private void OnCancel()
        {
            // Unlike the event handlers, this path does not catch a failing Close.
            View.Close();
        }

        private bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Sets up the dialog each time it is shown. Clear runs before SubscribeToEvents and before
        /// loading, so a changed layout from the previous opening is saved and old rows are dropped
        /// first.
        /// </summary>
        public void Initialize()
        {
            // The active flag is set and the shown event published before any data is loaded.
            InfrastructureClientService.SyncCopiesDialogIsActive = true;

            EventAggregator.GetEvent<NFSyncCopiesDialogShownEvent>().Publish(true);

            Clear();

            SubscribeToEvents();

            ProjectStructureViewModel = InfrastructureClientService.ActiveOpenProjectStructureViewModel;

            if (ProjectStructureViewModel != null)
            {
                // The view is refreshed against this view model before the rows are filled by
                // LoadData.
                View.Refresh(this);

                UpdateCommandStates();

                LoadData(SyncCopiesController.NodeForDialog);
            }
            else
            {
                // Without an active project structure there is nothing to load, so the dialog
                // closes at once.
                View.Close();
            }

            // Resets any application-wide cursor override, on both the load path and the close
            // path.
            Mouse.OverrideCursor = null;
        }

        #region INFItemsViewModel implementation for better readability (in addition to virtual methods)

        /// <summary>
        /// Every Can method here returns false and every action is empty, so commands bound to them
        /// stay disabled in this dialog.
        /// </summary>
        public void OnCopy()
        {
        }

        public bool CanCopy()
        {
            return false;
        }

        public void OnInsert()
        {
        }

        public bool CanInsert()
        {
            return false;
        }

        public void OnOpenDocument()
        {
        }

        public bool CanOpenDocument()
        {
            return false;
        }

        public void CopyNodesToClipboard(IList<NFNode> Nodes, bool Cut = false)
        {
        }

        public void CopyNodeLinksToClipboard(IList<NFNode> Nodes, bool Cut = false)
        {
        }

        public void SaveAll()
        {
        }

        public void Save(NFItemRowViewModel Row)
        {
        }

        public void Save(NFNode Node)
        {
        }

        public void CheckForListItemPreSelection()
        {
        }

        public void RemoveAllCutFlags()
        {
            // Bei diesem Dialog gibt es prinizipbedingt keine Cut-Vorgänge
        }

        public void AddFiles(StringCollection Filenames, bool Copy = true)
        {
        }

        /// <summary>
        /// Returns a new empty list, never null, so callers can iterate it without a check.
        /// </summary>
        public IList<string> GetSelectedAttachmentFilenames()
        {
            return new List<string>();
        }

        public void AddDroppedMailMessageWithAttachments(NFOutlookDataObject OutlookDataObject)
        {
        }
        #endregion

        /// <summary>
        /// Refreshes only NotImplementedCommand. The cast holds because the constructor creates it
        /// as a DelegateCommand.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)NotImplementedCommand).RaiseCanExecuteChanged();
        }

        public override void SubscribeToEvents()
        {
            // ThreadOption.UIThread makes Prism call the handlers on the UI thread, so View.Close
            // is safe to call even when the event is published from another thread.
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCloseSyncCopiesDialogEvent>().Subscribe(CloseSyncCopiesDialog, ThreadOption.UIThread);
        }

        public override void UnsubscribeFromEvents()
        {
            // Unsubscribes the same method delegates that were subscribed, and is called from
            // Dispose.
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);
            EventAggregator.GetEvent<NFCloseSyncCopiesDialogEvent>().Unsubscribe(CloseSyncCopiesDialog);
        }

        public override string ToString()
        {
            // Returns the base class's text unchanged.
            return base.ToString();
        }
    }
}
