/*
 * Exported through MEF as one shared instance, this partial view model drives the item list that
 * shows the children of the project or structure node selected in the tree. The constructor
 * resolves services, filters the list-item categories, subscribes to events and creates the
 * commands. Event handlers such as project activation, tree selection, all projects closed and
 * reset then update Node, Rows and the shared InfrastructureClientService state. The SelectedRow
 * setter is the central path. It saves pending work, records the selection change, publishes
 * selection events and syncs the category combo and the active list item. Flags such as
 * PreventSelectionEvents and _AddSelectionToCommandManager are set before TreeNodeSelected and
 * reset after it, so the call order matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Client.Core;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZlpIOHelper = ZetaLongPaths.ZlpIOHelper;
using ZlpPathHelper = ZetaLongPaths.ZlpPathHelper;
using ZlpFileInfo = ZetaLongPaths.ZlpFileInfo;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace Elvobex.Presentation.WPF.Module.Items
{
    [Export(typeof(NFItemsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        #region Constructor and Destructor
       
        /// <summary>
        /// Selection and refresh events are enabled before anything else, so the list reacts to
        /// events from the start. ListItemCategories is filled before any command exists, so
        /// category lookups in the SelectedRow setter always have data.
        /// </summary>
        public NFItemsViewModel() :
            base(true)
        {
            SelectionEvents = true;
            RefreshEventsAllowed = true;
            SelectedListItemByPreset = null;

            // The project controller comes from the Prism service locator and the repository
            // manager from the SimpleInjector container. ItemsController is a MEF property import,
            // so it is not yet set while this constructor runs.
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
            RelationColumns = new NFObservableCollection<NFRelationColumnViewModel>();
            Rows = new ObservableCollection<NFItemRowViewModel>();
            SelectedRows = new ObservableCollection<NFItemRowViewModel>();
            ClipboardCutRows = new ObservableCollection<NFItemRowViewModel>();
            ListItemCategories = new NFObservableCollection<NFCategory>();
            // Categories are read only from the first accessible engine. First() throws
            // InvalidOperationException when no engine is accessible, so construction fails in
            // that case.
            foreach (NFCategory cat in SystemService.GetCategories(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix))
            {
                // Only list-item categories are kept, and names ending in "_SyncCopy" or "_Link"
                // are skipped. For example, "Contract_Link" is dropped while "Contract" is added.
                if (cat.NodeType == (int)NFDomainObjectType.ListItem && !cat.CategoryName.EndsWith("_SyncCopy") && !cat.CategoryName.EndsWith("_Link"))
                    ListItemCategories.Add(cat);
            }
      
            
            // The dummy relation column uses an empty Guid and the Default type. Its category is
            // looked up once here from its full category name, not on each use.
            RelationColumnDummy = NFRelationColumn.GetInstance(Guid.Empty, NFRelationColumnType.Default);
            RelationColumnDummyCategory = SystemService.GetCategory(RelationColumnDummy.DomainObjectType, RelationColumnDummy.GetFullCategoryName());
            NoRelationColumnCategory = NFCategory.GetInstance();
            IsEnabled = false; // will be enabled if a project is opened

            // These subscriptions are removed by UnsubscribeFromEvents in Dispose(true).
            SubscribeToEvents();

            // Each command pairs an On handler with a Can predicate. The Show* properties below
            // call the same predicates, so changing a predicate changes both command enablement
            // and context-menu visibility.
            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
            CutCommand = new DelegateCommand(OnCut, CanCut);
            CopyCommand = new DelegateCommand(OnCopy, CanCopy);
            CopyAsLinkCommand = new DelegateCommand(OnCopyAsLink, CanCopyAsLink);
            CopyAttachmentToClipboardCommand = new DelegateCommand(OnCopyAttachmentToClipboard, CanCopyAttachmentToClipboard);
            InsertCommand = new DelegateCommand(OnInsert, CanInsert);
            InsertSyncCopyCommand = new DelegateCommand(OnInsertSyncCopy, CanInsertSyncCopy);
            InsertLinkCommand = new DelegateCommand(OnInsertLink, CanInsertLink);
            InsertHyperlinkCommand = new DelegateCommand(OnInsertHyperlink, CanInsertHyperlink);
            ViewDocumentCommand = new DelegateCommand(OnViewDocument, CanViewDocument);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);
            ManageDocumentCommand = new DelegateCommand(OnManageDocument, CanManageDocument);
            AttachDocumentCommand = new DelegateCommand(OnAttachDocument, CanAttachDocument);
            DeleteAttachmentCommand = new DelegateCommand(OnDeleteAttachment, CanDeleteAttachment);
            NewEmptyListItemCommand = new DelegateCommand(OnNewEmptyListItem, CanNewEmptyListItem);
            NewDocumentListItemCommand = new DelegateCommand(OnNewDocumentListItem, CanNewDocumentListItem);
            NewUrlListItemCommand = new DelegateCommand(OnNewUrlListItem, CanNewUrlListItem);
            NewJurisOnlineListItemCommand = new DelegateCommand(OnNewJurisOnlineListItem, CanNewJurisOnlineListItem);
            ShowDocumentInExplorerCommand = new DelegateCommand(OnShowDocumentInExplorer, CanShowDocumentInExplorer);
            ExportDocumentsCommand = new DelegateCommand(OnExportDocuments, CanExportDocuments);
            ExportToZipCommand = new DelegateCommand(OnExportToZip, CanExportToZip);
            AttachToMailCommand = new DelegateCommand(OnAttachToMail, CanAttachToMail);
            DeleteCommand = new DelegateCommand(OnDelete, CanDelete);
            MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
            ConvertToStructureNodeCommand = new DelegateCommand(OnConvertToStructureNode, CanConvertToStructureNode);
            ShowSyncCopiesCommand = new DelegateCommand(OnShowSyncCopies, CanShowSyncCopies);
            ShowMasterCommand = new DelegateCommand(OnShowMaster, CanShowMaster);
            EditSyncGroupCommand = new DelegateCommand(OnEditSyncGroup, CanEditSyncGroup);
            RefreshCommand = new DelegateCommand(OnRefresh, CanRefresh);
        }

        /// <summary>
        /// Events are unsubscribed only on the first call with disposing true. _Disposed is set on
        /// every call, so later calls skip the unsubscribe, while base.Dispose still runs each
        /// time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                    UnsubscribeFromEvents();
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion // Constructor and Destructor


        #region Properties

        [Import]
        public INFItemsController ItemsController { get; set; }
        /// <summary>
        /// Resolved once in the constructor from the SimpleInjector container.
        /// </summary>
        private IRepositoryManager ProjectTreeManager { get; set; }

        private bool _Disposed = false;

        private NFCategory _SelectedListItemCategory;
        private bool _CategorySelectionEnabled;
        private NFSortingState _CategorySortingState;
        private NFSortingState _ReferencedOnSortingState;
        private NFSortingState _TitleSortingState;
        private NFSortingState _RelationColumnSortingState;
        private NFSortingState _RemarksSortingState;
        /// <summary>
        /// When false, SelectedRow changes are not recorded in CommandManager. The tree-selection
        /// handlers turn it off while TreeNodeSelected repopulates the list.
        /// </summary>
        private bool _AddSelectionToCommandManager = true;
        /// <summary>
        /// When false, the SelectedListItemCategory setter only stores the value and does not write
        /// the category back to the selected rows.
        /// </summary>
        private bool _SetCategoryEnabled = true;

        /// <summary>
        /// Enables/disables events from the list itself
        /// </summary>
        public bool SelectionEvents { get; set; }
        /// <summary>
        /// When true, the SelectedRow setter still stores the row but does not publish
        /// NFListItemSelectedInListEvent.
        /// </summary>
        public bool PreventSelectionEvents { get; set; } 
        /// <summary>
        /// When loading a listItem, the Rows.SelectedItem will probably be changed without SelectedRow change,
        /// therefore we set this event and go on without setting Selected Row
        /// </summary>
        public bool IgnoreFocusedRowEvent { get; set; }

        /// <summary>
        /// For internal use in ItemView in order to allow not changing the current selection when sorting
        /// </summary>
        public bool SortEventAllowed { get; set; }

        /// <summary>
        /// Allows null selection in ItemsView when executing commands in ResetSecondaryViews()
        /// </summary>
        public bool NullSelectionAllowed { get; set; }


        /// <summary>
        /// Holds the multi-selection. Category changes made through SelectedListItemCategory are
        /// applied to every row here, not just to SelectedRow.
        /// </summary>
        public ObservableCollection<NFItemRowViewModel> SelectedRows { get; set; }

        /// <summary>
        /// Event sets view to refresh itself instead of applying data
        /// </summary>
        public bool RefreshEventsAllowed { get; set; }


        /// <summary>
        /// true while OnCategoryChanged is executed. Therefore event ListItemCategoryChanged from OnCategoryChanged must not be sent
        /// </summary>
        public bool PopulatingTable { get; set; }

        /// <summary>
        /// Gets or sets the item row selected by preset
        /// </summary>
        public NFItemRowViewModel SelectedListItemByPreset { get; set; }

        /// <summary>
        /// The view, which is controlled by this ViewModel
        /// </summary>
        public INFItemsView View { get; set; }

        /// <summary>
        /// Controls the show/hide state of the dockable pane
        /// </summary>
        public bool ViewVisible
        {
            // Reads the dock state directly from View, so View must be assigned before this
            // binding is evaluated.
            get
            {
                return !View.Hidden();
            }
            set
            {
                // Hidden() equals value only when the requested state differs from the current
                // one; for example, value true with a hidden view calls Show. The notification is
                // raised only when the state actually changes.
                if (View.Hidden() == value) 
                {
                    if (value)
                        View.Show();
                    else
                        View.Hide();

                    RaisePropertyChanged("ViewVisible");
                }
            }
        }

        private bool _IsFocused;
        public bool IsFocused 
        {
            get
            {
                return _IsFocused;
            }
            set
            {
                if (value != _IsFocused) 
                {
                    _IsFocused = value;
                    RaisePropertyChanged("IsFocused");
                }
            }
        }
        private bool _IgnoreNextSelection;

        /// <summary>
        /// Together with the number of relation columns, this decides ShowRelationColumnColumn.
        /// </summary>
        private bool _ContextIsStructureNode;
        public bool ContextIsStructureNode 
        {
            get
            {
                return this._ContextIsStructureNode;
            }
            set
            {
                if (value != this._ContextIsStructureNode) 
                {
                    this._ContextIsStructureNode = value;
                    this.RaisePropertyChanged("ContextIsStructureNode");
                }
            }
        }

        private NFItemRowViewModel _SelectedRow;
        /// <summary>
        /// The currently selected item row, containig the item and its columns
        /// </summary>
        public NFItemRowViewModel SelectedRow
        {
            get
            {
                return _SelectedRow;
            }
            set
            {   
                // The body runs only when selection events are on, no change is already in
                // progress and the row differs. Otherwise the assignment is dropped silently and
                // _SelectedRow keeps its old row.
                if (SelectionEvents && !IgnoreFocusedRowEvent && value != _SelectedRow)
                {
                    // A null row is rejected unless NullSelectionAllowed is set; Clear sets it
                    // only around its own null assignment.
                    if (value == null && !NullSelectionAllowed)
                        return;
                    // Set before any work below, so selection changes raised by SaveAll, events or
                    // the category setter do not re-enter this setter. It is reset in the finally
                    // block at the end, so an exception in between does not leave it set.
                    IgnoreFocusedRowEvent = true;
                    try
                    {

                    // save current annotation, if there is any
                    InfrastructureClientService.SaveCurrentAnnotation();
                    // save item, if existing
                    if (_SelectedRow != null)
                        SaveAll();


                    // A change is recorded only when recording is on and both the old and the new
                    // row exist. Link rows contribute their LinkNode id, so selecting a link row
                    // records LinkNode.Id rather than Node.Id.
                    if (_AddSelectionToCommandManager && value != null && _SelectedRow != null)
                    {
                        Guid newId = value.IsLink ? value.LinkNode.Id : value.Node.Id;
                        Guid oldId = _SelectedRow.IsLink ? _SelectedRow.LinkNode.Id : _SelectedRow.Node.Id;

                        CommandManager.AddSelectedListItemChangedAction(MyStructureItemViewModel, oldId, newId);
                    }

                    _SelectedRow = value;
                    RaisePropertyChanged("SelectedRow");

                    // Only rows of type ListItem publish the selection event; other node types are
                    // selected silently.
                    if (!PreventSelectionEvents && value != null)
                    {
                        switch (_SelectedRow.Node.DomainObjectType)
                        {
                            case (int)NFDomainObjectType.ListItem:
                                EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Publish(_SelectedRow.Node as NFListItem);
                                break;
                        }
                    }
                    
                    // Category selection and the active relation column are reset first. They are
                    // set again below only when the new row is a list item.
                    CategorySelectionEnabled = false;
                    InfrastructureClientService.ActiveRelationColumn = null;

                    if (_SelectedRow != null)
                    {
                        UpdateCommandStates();

                        if (_SelectedRow.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                        {
                            // For file-backed rows, whose category starts with "$FILE:", the combo
                            // is neither synced nor enabled.
                            if (!_SelectedRow.Node.Category.StartsWith("$FILE:"))
                            {
                                // The first category with a matching name is selected. If none
                                // matches, the combo keeps its previous value but is still
                                // enabled.
                                var selectedCategories = ListItemCategories.Where(n => n.CategoryName == _SelectedRow.Node.Category).ToList();
                                if (selectedCategories.Count > 0)
                                {
                                    _SetCategoryEnabled = false; // to prevent evaluation of selected category in SelectedListItemCategory setter, i.e. prevent category update in EditAction
                                    SelectedListItemCategory = selectedCategories[0];
                                    _SetCategoryEnabled = true;
                                }

                                CategorySelectionEnabled = true; // show relation column when category is set

                            }
                            // The active relation column and active list item follow the row for
                            // list items. For any other node type, ActiveListItem is cleared.
                            InfrastructureClientService.ActiveRelationColumn = (_SelectedRow.Node as NFListItem).GetParentRelationColumn(); 
                            InfrastructureClientService.ActiveListItem = _SelectedRow.Node as NFListItem; 
                        }
                        else
                            InfrastructureClientService.ActiveListItem = null;

                        // remove multiple category if set to listitem
                        if (ListItemCategories.Any() && ListItemCategories.Last().CategoryName == "$$$MULTIPLE")
                        {
                            // The "$$$MULTIPLE" entry is removed only when it is the last item in
                            // the list.
                            ListItemCategories.RemoveAt(ListItemCategories.Count - 1);
                            ListItemCategories.UpdateCollection();
                        }

                        // The setting defaults to false. When it is on, a row with attachments
                        // gets the active repository id before the view event is published;
                        // otherwise the viewer is cleared with the "$FromItemList" marker.
                        if (SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false))
                        {
                            if (_SelectedRow.Node.HasAttachments)
                            {
                                _SelectedRow.Node.MyRepositoryId = MyStructureItemViewModel.Repository.Id;
                                EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(_SelectedRow.Node);
                            }
                            else
                                EventAggregator.GetEvent<NFClearViewerEvent>().Publish("$FromItemList");
                        }
                    }
                    else
                        InfrastructureClientService.ActiveListItem = null;

                    }
                    finally
                    {
                        IgnoreFocusedRowEvent = false;
                    }
                }


                if (_IgnoreNextSelection)
                    _IgnoreNextSelection = false;
            }
        }

        public ObservableCollection<NFItemRowViewModel> Rows { get; set; }

        public ObservableCollection<NFItemRowViewModel> ClipboardCutRows { get; set; }

        public NFStructureItemViewModel MoveSourceStructureItemViewModel { get; set; }

        /// <summary>
        /// Returns whether list-item objects are in the clipboard. It is always false when the
        /// active structure item view model is not editable.
        /// </summary>
        public bool StructureNodesInClipboard
        {
            get
            {
                if (!MyStructureItemViewModel.IsEditable)
                    return false;
                return CutCopyPasteManager.DomainObjectListInClipboard(NFDomainObjectType.ListItem);
            }
        }

        public NFObservableCollection<NFCategory> ListItemCategories { get; private set; }

        public NFCategory SelectedListItemCategory
        {
            get
            {
                return _SelectedListItemCategory;
            }
            set
            {
                // The new value is stored and announced first. It is written to rows only when
                // writing is enabled, CommandManager is not busy, the value is not null and the
                // value is not the "$$$MULTIPLE" placeholder.
                if (value != _SelectedListItemCategory)
                {
                    _SelectedListItemCategory = value;
                    RaisePropertyChanged("SelectedListItemCategory");

                    if (_SetCategoryEnabled && !CommandManager.IsBusy && _SelectedListItemCategory != null && _SelectedListItemCategory.CategoryName != "$$$MULTIPLE")
                    {
                        bool groupStarted = false;
                        Mouse.OverrideCursor = Cursors.Wait;
                        // Only list items that are not file-backed and whose category differs are
                        // changed. For example, with three selected rows of which one already has
                        // the target category, two changes are made.
                        foreach (NFItemRowViewModel row in SelectedRows)
                        {
                            if (row.Node.DomainObjectType == (int)NFDomainObjectType.ListItem && !row.Node.Category.StartsWith("$FILE:") && row.Category.CategoryName != _SelectedListItemCategory.CategoryName)
                            {
                                // The edit group opens lazily at the first changed row and closes
                                // only if it was opened, so a selection with nothing to change
                                // records no empty group.
                                if (!groupStarted)
                                {
                                    groupStarted = true;
                                    CommandManager.AddEditGroupStart(InfrastructureClientService.ActiveOpenStructureItemViewModel);
                                }
                                // The action is recorded with the old category before
                                // Node.Category is overwritten on the next line, so the old value
                                // is not lost.
                                CommandManager.AddChangeCategoryAction(row.Node, InfrastructureClientService.ActiveOpenStructureItemViewModel, row.Node.Category, _SelectedListItemCategory.CategoryName, row);
                                row.Node.Category = _SelectedListItemCategory.CategoryName;
                                // The row's displayed category is resolved again from the node's
                                // full category name, so it matches the stored name.
                                row.Category = SystemService.GetCategory((int)NFDomainObjectType.ListItem, row.Node.GetFullCategoryName());
                                Save(row.Node);
                                EventAggregator.GetEvent<NFListItemCategoryChangedEvent>().Publish(row.Node as NFListItem);
                            }
                        }
                        if (groupStarted)
                            CommandManager.AddEditGroupEnd(InfrastructureClientService.ActiveOpenStructureItemViewModel);

                        // The properties view is refreshed once per applied change, even if no row
                        // needed an update.
                        EventAggregator.GetEvent<NFRefreshPropertiesViewEvent>().Publish(null);
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        public bool CategorySelectionEnabled
        {
            get
            {
                return _CategorySelectionEnabled;
            }
            set
            {
                if (value != _CategorySelectionEnabled)
                {
                    _CategorySelectionEnabled = value;
                    RaisePropertyChanged("CategorySelectionEnabled");
                }
            }
        }

        public bool ColumnsAreSortable
        {
            get
            {
                // Sorting is disabled only for structure nodes whose logical type is
                // FileSystemFolder; every other node allows sorting.
                if (Node is NFStructureNode && (Node as NFStructureNode).LogicalType == (int)NFLogicalType.FileSystemFolder)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// When true, Clear writes the current column layout to disk before it resets this flag.
        /// </summary>
        public bool TableColumnLayoutChanged { get; set; }

        public bool TableQueryChanged { get; set; }

        public NFRelationColumn RelationColumnDummy { get; set; }

        public NFCategory RelationColumnDummyCategory { get; set; }

        public NFCategory NoRelationColumnCategory { get; set; }

        public NFObservableCollection<NFRelationColumnViewModel> RelationColumns { get; set; }

        public bool ShowRelationColumnColumn
        {
            get
            {
                // The relation column column is shown only for structure-node contexts with more
                // than one relation column.
                return ContextIsStructureNode && RelationColumns.Count > 1;
            }
        }

        public ICommand NotImplementedCommand { get; private set; }
        public ICommand CutCommand { get; private set; }
        public ICommand CopyCommand { get; private set; }
        public ICommand CopyAsLinkCommand { get; private set; }
        public ICommand CopyAttachmentToClipboardCommand { get; private set; }
        public ICommand InsertCommand { get; private set; }
        public ICommand InsertSyncCopyCommand { get; private set; }
        public ICommand InsertLinkCommand { get; private set; }
        public ICommand InsertHyperlinkCommand { get; private set; }
        public ICommand MoveUpCommand { get; private set; }
        public ICommand MoveDownCommand { get; private set; }
        public ICommand ViewDocumentCommand { get; private set; }
        public ICommand OpenDocumentCommand { get; private set; }
        public ICommand ManageDocumentCommand { get; private set; }
        public ICommand AttachDocumentCommand { get; private set; }
        public ICommand DeleteAttachmentCommand { get; private set; }
        public ICommand NewEmptyListItemCommand { get; set; }
        public ICommand NewDocumentListItemCommand { get; set; }
        public ICommand NewUrlListItemCommand { get; set; }
        public ICommand NewJurisOnlineListItemCommand { get; set; }
        public ICommand ShowDocumentInExplorerCommand { get; set; }
        public ICommand ExportDocumentsCommand { get; private set; }
        public ICommand ExportToZipCommand { get; private set; }
        public ICommand AttachToMailCommand { get; private set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand ConvertToStructureNodeCommand { get; private set; }
        public ICommand ShowSyncCopiesCommand { get; private set; }
        public ICommand ShowMasterCommand { get; private set; }
        public ICommand EditSyncGroupCommand { get; private set; }
        public ICommand RefreshCommand { get; private set; }

        /// <summary>
        /// Each Show* property evaluates its Can predicates on every read, so menu entries and
        /// separators appear only when at least one grouped command is available.
        /// </summary>
        public bool ShowNewMenu
        {
            get { return CanNewUrlListItem() || CanNewJurisOnlineListItem() || CanNewEmptyListItem() || CanNewDocumentListItem(); }
        }

        public bool ShowSeparator1
        {
            get { return CanOpenDocument() || CanViewDocument() || CanManageDocument() || CanAttachDocument() || CanDeleteAttachment(); }
        }

        public bool ShowSeparator2
        {
            get { return CanCut() || CanCopy() || CanCopyAsLink() || CanCopyAttachmentToClipboard(); }
        }

        public bool ShowInsertMenu
        {
            get { return CanInsert() || CanInsertSyncCopy() || CanInsertLink() || CanInsertHyperlink(); }
        }

        public bool ShowSeparator4
        {
            get { return CanShowSyncCopies() || CanShowMaster(); }
        }

        public bool ShowSeparator5
        {
            get { return CanExportDocuments() || CanExportToZip() || CanAttachToMail(); }
        }

        public bool ShowSeparator6
        {
            get { return CanMoveUp() || CanMoveDown(); }
        }

        public bool ShowSeparator7
        {
            get { return CanDelete() || CanConvertToStructureNode(); }
        }

        public bool ShowSeparator8
        {
            get { return CanRefresh(); }
        }

        #endregion // Properties

        #region
        /// <summary>
        /// The argument is ignored; every reset clears the list.
        /// </summary>
        private void ResetSecondaryViews(object Obj)
        {
            Clear();
        }

        /// <summary>
        /// The column layout is saved while the view still holds its columns. Then node, rows and
        /// relation columns are emptied, and the selection is nulled last.
        /// </summary>
        private void Clear()
        {
            if (TableColumnLayoutChanged)
            {
                // The layout is saved as Elvobex\Shell\Nf7ItemTableColumnsLayout.dat under the
                // roaming application data folder, using long-path helpers. The stream returned by
                // the view is copied into a created or opened file.
                using (var outputLayout = new ZlpFileInfo(ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvobex", "Shell", "Nf7ItemTableColumnsLayout.dat")).OpenCreate())
                    View.SaveTableColumnsLayout().CopyTo(outputLayout);
            }
            Node = null;
            Rows.Clear();
            RelationColumns.Clear();

            // NullSelectionAllowed is raised only around this assignment, because the SelectedRow
            // setter otherwise rejects null. Other null assignments therefore stay blocked.
            NullSelectionAllowed = true;
            SelectedRow = null;
            SelectedRows.Clear();
            NullSelectionAllowed = false;
            TableColumnLayoutChanged = false;
            TableQueryChanged = false;
            InfrastructureClientService.ActiveListItem = null;
            View.ClearQuery();
        }



        /// <summary>
        /// Only the "ItemsPane" tag triggers the notification, so bindings re-read View.Hidden()
        /// after the docking layout loads.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "ItemsPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        /// <summary>
        /// Only the "ItemsPane" tag triggers the notification, so a closed pane shows as hidden in
        /// bound menus.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "ItemsPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        /// <summary>
        /// The list is cleared only when the displayed node belongs to the given project;
        /// selections in other projects leave it untouched.
        /// </summary>
        private void UnSelectAllTreeNodes(Guid ProjectGuid)
        {
            if (Node != null && Node.MyProjectId == ProjectGuid)
            {
                Clear();
            }
        }

        /// <summary>
        /// The selection-change recording and the repository id lookup in the SelectedRow setter
        /// use this view model.
        /// </summary>
        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
            // for NFCommandManager
            MyStructureItemViewModel = StructureItemViewModel;
        }

        /// <summary>
        /// Unlike Clear, this keeps the selection, relation columns and layout. It only empties
        /// rows and node, resets the tag configuration and disables the list.
        /// </summary>
        private void AllProjectsClosed(object ob)
        {
            this.Rows.Clear();
            this.Node = null;
            this.InfrastructureClientService.CurrentTagConfiguration = base.InfrastructureClientService.EmptyTagConfiguration;
            // Raising the notification for this property makes bindings re-read the tag
            // configuration through the service.
            this.RaisePropertyChanged("InfrastructureClientService");
            this.IsEnabled = false;
        }

        private void ProjectActivated(NFStructureItemViewModel StructureItemViewModel)
        {
            // for NFCommandManager
            MyStructureItemViewModel = StructureItemViewModel;
            // The tag configuration is first reset to empty. It is replaced only when an open
            // project structure has a selected node, in which case column headers 1 to 6 are set
            // before the selected node is loaded again.
            InfrastructureClientService.CurrentTagConfiguration = InfrastructureClientService.EmptyTagConfiguration;
            RaisePropertyChanged("InfrastructureClientService");

            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null)
            {
                InfrastructureClientService.ActivateTagConfiguration(InfrastructureClientService.ActiveOpenStructureItemViewModel.Project, true);
                View.SetTagColumnHeader(1, InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader);
                View.SetTagColumnHeader(2, InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader);
                View.SetTagColumnHeader(3, InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader);
                View.SetTagColumnHeader(4, InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader);
                View.SetTagColumnHeader(5, InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader);
                View.SetTagColumnHeader(6, InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader);

                NFNode node = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode();
                // Only project and structure nodes reload the list; other node types leave it as
                // it is.
                if (node is NFProject)
                    ProjectNodeSelectedInTree(node as NFProject);
                else if (node is NFStructureNode)
                    StructureNodeSelectedInTree(node as NFStructureNode);
            }
        }

#endregion

        #region ProjectTreeBehaviour
        /// <summary>
        /// If the project is already shown, only the row selection and the active list item are
        /// cleared. Otherwise it is loaded with selection events and recording switched off, the
        /// flags are restored, and CommandManager is told the handler finished.
        /// </summary>
        private void ProjectNodeSelectedInTree(NFProject Project)
        {
            if (Node != null && Node.Id == Project.Id)
            {
                InfrastructureClientService.ActiveListItem = null; // deactivate context menu
                View.UnselectAll();
            }
            else
            { 
                PreventSelectionEvents = true;
                _AddSelectionToCommandManager = false;
                TreeNodeSelected(Project);
                RaisePropertyChanged("MyStructureItemViewModel");
                _AddSelectionToCommandManager = true;
                PreventSelectionEvents = false;

                CommandManager.AsyncHandlerFinished();
            } 
        }

        /// <summary>
        /// Follows the same steps as ProjectNodeSelectedInTree, for a structure node: an already
        /// shown node only clears the selection, while a new one is loaded with events and
        /// recording switched off before AsyncHandlerFinished is called.
        /// </summary>
        private void StructureNodeSelectedInTree(NFStructureNode StructureNode)
        {
            if (Node != null && Node.Id == StructureNode.Id)
            {
                InfrastructureClientService.ActiveListItem = null; // deactivate context menu
                View.UnselectAll();
            }
            else
            {
                PreventSelectionEvents = true;
                _AddSelectionToCommandManager = false;
                TreeNodeSelected(StructureNode);
                RaisePropertyChanged("MyStructureItemViewModel");
                _AddSelectionToCommandManager = true;
                PreventSelectionEvents = false;

                CommandManager.AsyncHandlerFinished();
            } 
        }

        /// <summary>
        /// Selects the first row whose node id matches, without publishing the list-selection
        /// event; recording of the change still applies. If no row matches, the selection is
        /// unchanged.
        /// </summary>
        private void StructureNodeSelected(NFStructureNode StructureNode)
        {
            foreach (NFItemRowViewModel itemRow in Rows)
            {
                if (itemRow.Node.Id == StructureNode.Id)
                {
                    PreventSelectionEvents = true;
                    SelectedRow = itemRow;
                    PreventSelectionEvents = false;
                    return;
                }
            }
        }
        #endregion
    }
}
