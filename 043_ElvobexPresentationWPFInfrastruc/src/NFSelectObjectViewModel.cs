/*
 * Backs a dialog that lists list items for the user to pick from, driven by the
 * SelectObjectInfoForDialog settings on the infrastructure controller. Initialize resets the
 * controller's result state and the local collections. FillDialog then loads optional clipboard
 * items and queried items through AddListItems, which replaces links with their master items, and
 * selects the first row. Selecting a row can resolve a parent object for display, and each parent
 * found is cached in _ParentNodesMap under the selected node's id. OK sets the controller's dialog
 * flag and closes the view. The table layout is read from and written to a per-profile file under
 * the user's application data folder, and disposing also writes it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Client.Core;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Tools;
using ZetaLongPaths;

#endregion

namespace Elvobex.Presentation.WPF.Infrastructure
{
    #region NFSelectObjectViewModel

    [Export(typeof(INFSelectObjectViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSelectObjectViewModel : NFViewModel, INFSelectObjectViewModel
    {
        #region Private Methods

        bool _Disposed;

        NFRepository _SelectedRepository;

        NFSelectObjectRowViewModel _SelectedRow;

        NFSelectObjectRowViewModel _ParentRow;

        /// <summary>
        /// Knoten-ID und eine Kopie des Knotens mit dem ListItemParentId bzw. RelationColumnId als Key
        /// Bei Synccopien gehen wir immer vom Original (also auch den darüber liegenden Knoten) aus.
        /// </summary>
        Dictionary<Guid, NFNode> _ParentNodesMap;

        /// <summary>
        /// Für das Holen von Projekten (inkl. FF-Daten) über Knoten-ID-
        /// </summary>
        private IRepositoryManager _projectTreeManager;

        #endregion

        #region Constructor & Co.

        public NFSelectObjectViewModel()
            : base(true)
        {
            Rows = new NFObservableCollection<NFSelectObjectRowViewModel>();

            SelectedRows = new NFObservableCollection<NFSelectObjectRowViewModel>();
            _ParentNodesMap = new Dictionary<Guid, NFNode>();

            // Resolved from the SimpleInjector container during construction, so that container
            // must already be configured when this instance is created.
            _projectTreeManager = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();

            OkCommand = new DelegateCommand(OnOk, CanOk);
        }
        protected override void Dispose(bool disposing)
        {
            // Alles freigeben 
            if (!_Disposed)
            {
                // Runs once, before unsubscribing, so a changed table layout is written when the
                // view model is disposed; View must still be set at that point.
                SaveSettings();

                //Event-Handler abmelden.
                UnsubscribeFromEvents();
            }
            _Disposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region Import

        #endregion
        #region Properties

        public INFSelectObjectView View { get; set; }
        public NFRepository SelectedRepository
        {
            get
            {
                return _SelectedRepository;
            }
            set
            {
                if (value != _SelectedRepository)
                {
                    _SelectedRepository = value;

                    RaisePropertyChanged("SelectedRepository");
                }
            }
        }

        public NFObservableCollection<NFSelectObjectRowViewModel> Rows { get; set; }

        public NFObservableCollection<NFSelectObjectRowViewModel> SelectedRows { get; set; }

        public NFSelectObjectRowViewModel SelectedRow
        {
            get
            {
                return _SelectedRow;
            }
            set
            {
                // The static object.Equals copes with null on either side and otherwise defers to
                // the row's own Equals.
                if (!Equals(value, _SelectedRow))
                {
                    _SelectedRow = value;

                    RaisePropertyChanged("SelectedRow");

                    // Cleared first, so a row without a resolvable parent never shows the previous
                    // row's parent.
                    ParentRow = null;

                    // Auch die Elter vom Eintrag selbst sind manchmal wichtig
                    if (_SelectedRow != null)
                    {
                        if (InfrastructureController.SelectObjectInfoForDialog.ShowParentObject)
                        {
                            if (_SelectedRow.Node is NFListItem)
                            {
                                // Cache hit: this exact node was resolved before, so no repository
                                // call is made.
                                if (_ParentNodesMap.ContainsKey(_SelectedRow.Node.Id))
                                {
                                    ParentRow = new NFSelectObjectRowViewModel(this, _ParentNodesMap[_SelectedRow.Node.Id], false);
                                }
                                else
                                {
                                    NFListItem ListItem = _SelectedRow.Node as NFListItem;

                                    // Bei der ListItemParentId ist die ParentId auch noch relevant
                                    if (ListItem.ListItemParentId != null)
                                    {
                                        if (ListItem.ListItemParentId.Value != Guid.Empty)
                                        {
                                            // Looks through the cached parents for a node whose Id
                                            // equals the wanted parent id, so a parent already
                                            // fetched for another row is reused. FirstOrDefault
                                            // returns the default pair (empty key, null value)
                                            // when nothing matches, and the Equals check below
                                            // detects that.
                                            var ParentPair = _ParentNodesMap.FirstOrDefault(n => n.Value.Id == ListItem.ListItemParentId.Value);
                                            if (!ParentPair.Equals(default(KeyValuePair<Guid, NFNode>)))
                                            {
                                                // Knoten schon haben, fügen wir diesen hinzu und fallen raus
                                                _ParentNodesMap.Add(_SelectedRow.Node.Id, ParentPair.Value);
                                                ParentRow = new NFSelectObjectRowViewModel(this, ParentPair.Value, false);
                                            }
                                            else
                                            {
                                                // Fetches the parent list item from the repository.
                                                // It is cached under the selected node's id only
                                                // when found, so a null result is fetched again on
                                                // the next selection.
                                                NFListItem ParentListItem = RepositoryService.GetListItem(InfrastructureController.SelectObjectInfoForDialog.EnginePostfix,
                                                                    InfrastructureController.SelectObjectInfoForDialog.RepositoryGuid,
                                                                    ListItem.ListItemParentId.Value,
                                                                    false,
                                                                    false);

                                                if (ParentListItem != null)
                                                {
                                                    _ParentNodesMap.Add(_SelectedRow.Node.Id, ParentListItem);
                                                    ParentRow = new NFSelectObjectRowViewModel(this, ParentListItem, false);
                                                }
                                            }

                                            // Returns whether or not a parent was found, so an
                                            // item with a non-empty ListItemParentId never falls
                                            // back to the RelationColumnId path below.
                                            return;
                                        }
                                    }

                                    // Bei der QueryContext-Liste interessiert uns neben der ListItemParentId auch noch die RelationColumnId
                                    if (ListItem.RelationColumnId != null)
                                    {
                                        if (ListItem.RelationColumnId.Value != Guid.Empty)
                                        {
                                            NFRelationColumn ParentRelationColumn = RepositoryService.GetRelationColumn(InfrastructureController.SelectObjectInfoForDialog.EnginePostfix,
                                                InfrastructureController.SelectObjectInfoForDialog.RepositoryGuid,
                                                ListItem.RelationColumnId.Value,
                                                false);

                                            if (ParentRelationColumn != null)
                                            {
                                                if (ParentRelationColumn.StructureNodeId != null)
                                                {
                                                    if (ParentRelationColumn.StructureNodeId != Guid.Empty)
                                                    {
                                                        var ParentPair = _ParentNodesMap.FirstOrDefault(n => n.Value.Id == ParentRelationColumn.StructureNodeId.Value);
                                                        if (!ParentPair.Equals(default(KeyValuePair<Guid, NFNode>)))
                                                        {
                                                            // Knoten schon haben, fügen wir diesen hinzu und fallen raus
                                                            _ParentNodesMap.Add(_SelectedRow.Node.Id, ParentPair.Value);
                                                            ParentRow = new NFSelectObjectRowViewModel(this, ParentPair.Value, false);
                                                        }
                                                        else
                                                        {
                                                            // Loads the project through the repository manager
                                                            // by project, repository and engine postfix, then
                                                            // searches it for the structure node. Only a node
                                                            // that is found gets cached and shown.
                                                            NFStructureNode ParentStructureNode = _projectTreeManager.GetProject(
                                                                InfrastructureController.SelectObjectInfoForDialog.ProjectGuid,
                                                                InfrastructureController.SelectObjectInfoForDialog.RepositoryGuid,
                                                                InfrastructureController.SelectObjectInfoForDialog.EnginePostfix).FindStructureNodeById(ParentRelationColumn.StructureNodeId.Value);

                                                            if (ParentStructureNode != null)
                                                            {
                                                                _ParentNodesMap.Add(_SelectedRow.Node.Id, ParentStructureNode);
                                                                ParentRow = new NFSelectObjectRowViewModel(this, ParentStructureNode, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public NFSelectObjectRowViewModel ParentRow
        {
            get
            {
                return _ParentRow;
            }
            set
            {
                if (!Equals(value, _ParentRow))
                {
                    _ParentRow = value;

                    RaisePropertyChanged("ParentRow");
                }
            }
        }

        public bool TableColumnLayoutChanged { get; set; }
        public bool TableQueryChanged { get; set; }

        #endregion
        #region Commands

        public ICommand OkCommand { get; private set; }

        #endregion
        #region Method

        public void OnOk()
        {
            // The controller flag is the dialog's result; Initialize resets it to false for every
            // showing.
            InfrastructureController.SelectObjectDialogOk = true;

            this.View.Close();
        }

        public bool CanOk()
        {
            // Depends only on SelectedRows, so the button state follows that collection only when
            // UpdateCommandStates is called after it changes.
            return (SelectedRows.Any());
        }

        /// <summary>
        /// Turns list items into rows in input order. A plain item becomes a row directly. A link
        /// becomes a row for its master item with the link itself passed along, and a link whose
        /// master cannot be found locally or in the repository produces no row.
        /// </summary>
        private void AddListItems(IList<NFListItem> ListItems, bool FromClipboard)
        {
            Dictionary<Guid, NFListItem> MasterListItems = new Dictionary<Guid, NFListItem>();

            //Synccopien gehen immer auf die Originale
            foreach (NFListItem ListItem in ListItems)
            {
                // First pass: each distinct LinkedToId is collected once. It maps to the locally
                // found node, or to null when that node is missing or, through the "as" cast, not
                // an NFListItem.
                if (ListItem.IsLink)
                {
                    NFNode LinkedToNode = ProjectController.FindNode(ListItem.LinkedToId, false);
                    if (LinkedToNode != null)
                    {
                        if (!MasterListItems.ContainsKey(ListItem.LinkedToId))
                        {
                            MasterListItems.Add(ListItem.LinkedToId, LinkedToNode as NFListItem);
                        }
                    }
                    else
                    {
                        if (!MasterListItems.ContainsKey(ListItem.LinkedToId))
                        {
                            MasterListItems.Add(ListItem.LinkedToId, null);
                        }
                    }
                }
            }
            
            // Ids still mapped to null are fetched from the repository in a single call.
            List<Guid> MissingListItems = MasterListItems.Where(Kvp => Kvp.Value == null).Select(Kvp => { return Kvp.Key; }).ToList();

            if (MissingListItems.Any())
            {
                IList<NFListItem> ListItemsById = RepositoryService.GetListItemsById(InfrastructureController.SelectObjectInfoForDialog.EnginePostfix,
                                                                                     InfrastructureController.SelectObjectInfoForDialog.RepositoryGuid,
                                                                                     MissingListItems);

                // Placeholders are removed before the fetched items are added under their own Id.
                // An id the repository does not return leaves no entry, and links to it are
                // skipped.
                foreach (Guid guid in MissingListItems)
                {
                    MasterListItems.Remove(guid);
                }

                foreach (NFListItem ListItem in ListItemsById)
                {
                    MasterListItems.Add(ListItem.Id, ListItem);
                }
            }

            // Second pass builds the rows. For example, input [A, L→M] with M not loaded locally
            // fetches M and yields a row for A and a row for M that carries L.
            foreach (NFListItem ListItem in ListItems)
            {
                NFSelectObjectRowViewModel newRow = null;
                if (ListItem.IsLink)
                {
                    if (MasterListItems.ContainsKey(ListItem.LinkedToId))
                    {
                        newRow = new NFSelectObjectRowViewModel(this, MasterListItems[ListItem.LinkedToId], FromClipboard, true, ListItem);
                    }
                }
                else
                {
                    newRow = new NFSelectObjectRowViewModel(this, ListItem, FromClipboard, false);
                }

                if (newRow != null)
                {
                    Rows.Add(newRow);
                }
            }
        }

        private void FillDialog()
        {
            // Rows are loaded only when a context project is set and list items are enabled;
            // otherwise the dialog stays empty.
            if (InfrastructureController.SelectObjectInfoForDialog.ContextProjectGuid != Guid.Empty)
            {
                if (InfrastructureController.SelectObjectInfoForDialog.ShowListItems)
                {
                    //Möglicherweise Listenobjekte, die zuvor aus der Liste entfernt wurden aus dem Clipboard holen
                    if (InfrastructureController.SelectObjectInfoForDialog.ShowObjectsFromClipboard)
                    {
                        // Clipboard items are added first and flagged as coming from the
                        // clipboard, so they appear ahead of the query results.
                        NFClipboardDataFormat ClipboardDataFormat = CutCopyPasteManager.GetClipboardDataForListItems();

                        if (ClipboardDataFormat != null)
                        {
                            if (ClipboardDataFormat.SourceNodeGuidList.Any())
                            {
                                IList<NFListItem> ListItems = RepositoryService.GetListItemsById(ClipboardDataFormat.SourceEnginePostfix,
                                                        ClipboardDataFormat.SourceRepositoryGuid,
                                                        ClipboardDataFormat.SourceNodeGuidList);

                                AddListItems(ListItems, true);
                            }

                        }
                    }

                    // Queries the list items of the project and context project, using the
                    // configured where expression and ordering.
                    IList<NFListItem> NfListItems = RepositoryService.QueryListItems(InfrastructureController.SelectObjectInfoForDialog.EnginePostfix,
                             InfrastructureController.SelectObjectInfoForDialog.RepositoryGuid,
                                InfrastructureController.SelectObjectInfoForDialog.ProjectGuid,
                                InfrastructureController.SelectObjectInfoForDialog.ContextProjectGuid,
                                NFDomainObjectType.ListItem,
                                InfrastructureController.SelectObjectInfoForDialog.ListItemWhereExpression,
                                InfrastructureController.SelectObjectInfoForDialog.OrderByMap,
                                true,
                                false,
                                false,
                                false,
                                false);

                    AddListItems(NfListItems, false);
                }
            }

            // markiert wurde der erste Listeneintrag
            if (Rows.Any())
            {
                // Assigning through the property triggers parent resolution for the first row.
                SelectedRow = Rows.First();
            }
            else
            {
                // With nothing to select, parent display is turned off on the controller's dialog
                // info.
                InfrastructureController.SelectObjectInfoForDialog.ShowParentObject = false;
            }
        }

        public void Initialize()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Clearing the previous results means a dialog closed without OK reports false and no
            // selected objects.
            InfrastructureController.SelectedObjectsNodeInfos.Clear();
            InfrastructureController.SelectObjectDialogOk = false;

            Rows.Clear();

            SelectedRows.Clear();
            // Selection is reset before the parent cache is cleared; a null assignment only clears
            // ParentRow and does no lookup.
            SelectedRow = null;
            ParentRow = null;

            _ParentNodesMap.Clear();

            // Change flags are reset, so SaveSettings writes the layout only when a change is
            // reported during this showing.
            TableColumnLayoutChanged = false;
            TableQueryChanged = false;

            // The wait cursor is set before loading and removed after it, and it is not restored
            // if FillDialog throws.
            FillDialog();

            Mouse.OverrideCursor = null;
        }

        public override void UpdateCommandStates()
        {
            ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
        }

        public override void GetSettings()
        {
            var UserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The file name depends on GuiProfile; for example, profile "X" gives
            // "Nf7SelectObjectXTableLayout.dat" in the Elvobex\Shell folder of the roaming
            // application data.
            var FileName = ZlpPathHelper.Combine(UserFolder, "Elvobex\\Shell", "Nf7SelectObject" + InfrastructureController.SelectObjectInfoForDialog.GuiProfile + "TableLayout.dat");

            if (ZlpIOHelper.FileExists(FileName))
            {
                using (var fileStream = new ZlpFileInfo(FileName).OpenRead())
                {
                    try
                    {
                        View.LoadTableLayout(fileStream);
                    }
                    catch (Exception)
                    {
                        // The read stream is closed before deleting the file that failed to load;
                        // after deletion, a later call finds no file and loads nothing.
                        fileStream.Close();
                        ZlpIOHelper.DeleteFile(FileName);
                    }
                }
            }
        }

        public override void SaveSettings()
        {
            // Writes nothing unless the layout-changed flag was set after Initialize.
            if (TableColumnLayoutChanged)
            {
                var UserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var FileName = ZlpPathHelper.Combine(UserFolder, "Elvobex\\Shell", "Nf7SelectObject" + InfrastructureController.SelectObjectInfoForDialog.GuiProfile + "TableLayout.dat");

                // OpenCreate creates or replaces the profile's layout file with the stream
                // returned by the view.
                using (var fileStream = new ZlpFileInfo(FileName).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(fileStream);
                }
            }
        }

        public override String ToString()
        {
            return base.ToString();
        }
        #endregion
    }
    #endregion
}
