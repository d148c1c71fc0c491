/*
 * Shows one structure node of a project tree and carries out the tree commands on it. It loads
 * children, relation columns and list items lazily, inserts, moves, sorts, deletes and converts
 * nodes, and attaches documents. Every operation goes through the project structure view model
 * given at construction. That view model supplies the repository service, the project manager, the
 * undo command manager, the event aggregator and the shared selection. Most commands change the
 * in-memory node, persist it and then publish events or reload linked views. A node shown as a
 * link holds its master as the node and the link entry in LinkNode; each Can method gates the
 * matching On handler.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Globalization;
    using System.Windows.Input;
    using ZetaLongPaths;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.Prism.Regions;
    using Elvobex.Common;
    using Elvobex.Client.Core;
    using Elvobex.Core.Constants;
    using Elvobex.Client.Core.Configurations;
    using Elvobex.Client.Core.DomainManagers;
    using Elvobex.Tools;

    /// <summary>
    /// The view model object for a NFStructureNode object.
    /// </summary>
    public sealed class NFStructureNodeNodeViewModel : NFTreeNodeViewModel
    {
        /// <summary>
        /// 'true' if this object has been disposed, 'false' otherwise.
        /// </summary>
        private Boolean _Disposed = false;

        /// <summary>
        /// The NFStructureNode object managed.
        /// </summary>
        private NFStructureNode _Node;
        /// <summary>
        /// Service for accessing and manipulating the project structure.
        /// </summary>
        private readonly IRepositoryManager _projectTreeManager = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();

        /// <summary>
        /// Object counter for new comment items.
        /// </summary>
        public static int CommentCounter = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ProjectStructureViewModel">The parent view of this view model.</param>
        /// <param name="ParentVM">This view model's parent view model.</param>
        /// <param name="Node">The NFStructureNode this view model shows.</param>
        /// <param name="AsLink">Indicates if this view model shows the node as a link.</param>
        /// <param name="LinkItem">The link item is AsLink is 'true'.</param>
        /// <param name="IsNewNode">Indicates if this view model is for a new node or for a previously loaded node otherwise.</param>
        public NFStructureNodeNodeViewModel(INFProjectStructureViewModel ProjectStructureViewModel,
                                            NFTreeNodeViewModel ParentVM,
                                            NFStructureNode Node,
                                            Boolean AsLink = false,
                                            NFStructureNode LinkItem = null,
                                            Boolean IsNewNode = false)
            : base(ProjectStructureViewModel, ParentVM, Node, true, AsLink, LinkItem, IsNewNode)
        {
            // The node type tag is set after the base constructor has received the node and the
            // link flags, so it describes this view model as a structure-node entry for code that
            // reads NodeType.
            this.NodeType = NFDomainObjectType.StructureNode;

            // Both load flags start false and are raised below only when the node already arrived
            // carrying data, so SelectionChanged asks the repository only for what was not
            // preloaded.
            this.RelationColumnsLoaded = false;
            this.ListItemsLoaded = false;
            // Setting StructureNode also sets the base Node property and raises a change
            // notification. It has to come before the checks below, which read StructureNode.
            this.StructureNode = Node;

            // A node that arrives with children in memory counts as having its children loaded; a
            // node with zero children leaves the flag false. Example: a node passed in with three
            // children gives true.
            this.ChildrenLoaded = this.StructureNode.Children.Count > 0;
            // Relation columns count as loaded once at least one is present, even if all are
            // empty. List items count as loaded only if some column already holds an item.
            // Example: columns with 0 and 4 items raise both flags; two empty columns raise only
            // RelationColumnsLoaded, so a later selection queries list items for every column.
            if (this.StructureNode.RelationColumns.Count > 0)
            {
                this.RelationColumnsLoaded = true;
                // Any column with at least one list item is enough; columns without items are not
                // queried separately later, because ListItemsLoaded covers the whole node.
                if (this.StructureNode.RelationColumns.Where(RelationColumn => RelationColumn.ListItems.Count > 0).ToList().Any())
                {
                    this.ListItemsLoaded = true;
                }
            }
        }

        #region Dispose Pattern
        /// <summary>
        /// Dispose this Object.
        /// </summary>
        /// <param name="disposing">'true' to release both managed and unmanaged resources; 'false' to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (!this._Disposed)
            {
            }
            // The disposed flag is set on every call, and the base class is called afterwards in
            // every case.
            this._Disposed = true;
            base.Dispose(disposing);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The structure node managed by this view model.
        /// </summary>
        public NFStructureNode StructureNode
        {
            get { return this._Node; }
            set
            {
                // The comparison is by reference. Assigning the instance already held does nothing
                // and raises no notification; a different instance replaces both the base Node and
                // the private field, so GetNode and Node return the same object.
                if (value != this._Node)
                {
                    // Node is the base-class property. Keeping it in step with _Node matters
                    // because some handlers, such as OnOpenDocument, read
                    // SelectedNodeViewModel.Node while others call GetNode.
                    this.Node = value;
                    this._Node = value;
                    this.RaisePropertyChanged("StructureNode");
                }
            }
        }
        /// <summary>
        /// The title of the object managed by this view model.
        /// </summary>
        public string Title
        {
            // The displayed title puts the sort index in brackets, followed by two spaces, before
            // the stored title. Example: SortIndex 3 and title Contract give "[3]  Contract".
            get { return "[" + this.StructureNode.SortIndex.ToString() + "]  " + this.StructureNode.Title; }
            set 
            { 
                // The setter stores the value as given and does not strip a bracketed prefix like
                // the one the getter adds. A null node makes the assignment a no-op without
                // notification.
                if (this.StructureNode != null)
                {
                    this.StructureNode.Title = value;
                    this.RaisePropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// The object's date.
        /// </summary>
        public DateTime? ReferencedOn
        {
            // The nullable date passes straight through; null means the node has no date, as the
            // new-node handlers leave it when the AutoDateTimeForStructureNodes setting is off.
            get { return this.StructureNode.ReferencedOn; }
            set 
            {
                if (this.StructureNode != null)
                {
                    this.StructureNode.ReferencedOn = value;
                    this.RaisePropertyChanged("ReferencedOn");
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sets the state of NFStructureNode dependants to 'Deleted'.
        /// </summary>
        /// <param name="ParentNode">Parent node of a tree branch.</param>
        private void DeleteStateRecursive(NFStructureNode ParentNode)
        {
            // Walks a snapshot of the children, so the collection may change during the walk.
            // Every descendant is marked Deleted depth-first, while ParentNode keeps its own
            // state. Example: A with child B and grandchild C marks B, then C.
            foreach (NFStructureNode structureNode in ParentNode.Children.ToList())
            {
                structureNode.State = NFEntityState.Deleted;
                this.DeleteStateRecursive(structureNode);
            }
        }

        /// <summary>
        /// Determines the category corresponding to the attachment and returns it as a string.
        /// </summary>
        /// <returns>The category corresponding to the attachment type as a string.</returns>
        private string GetCategoryString(NFAttachment Attachment)
        {
            // Maps the attachment type to a category name; Refresh later resolves that name
            // through SystemService.GetCategory. The cast expects AttachmentType to hold an
            // NFAttachmentType value.
            switch ((NFAttachmentType)Attachment.AttachmentType)
            {
                case NFAttachmentType.Http:
                    return "Http";
                case NFAttachmentType.JurisOnline:
                    return "JurisOnline";
                case NFAttachmentType.JurisOffline:
                    return "JurisOffline";
                case NFAttachmentType.Elvobex:
                    // For internal documents the document is fetched together with its files, and
                    // the first file's extension forms a "$FILE:" category. CanViewDocument reads
                    // this prefix back to decide whether the internal viewer can show the node.
                    NFDocument doc = this.ProjectStructureViewModel.RepositoryService.GetDocument(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, Attachment.DocumentId, true, true, true);
                    if ((doc != null) && doc.Files.Any())
                    {
                        // Example: a first file with extension ".pdf" yields "$FILE:.pdf". Only
                        // the first file is consulted, whatever the others are.
                        return "$FILE:" + doc.Files[0].Extension;
                    }
                    else
                    {
                        // A missing document, or a document without files, falls back to the
                        // standard category, the same value that DeleteAttachment sets after
                        // removing attachments.
                        return "StructureNode_Standard";
                    }
                default:
                    return "StructureNode_Standard";
            }
        }
        #endregion

        #region NFTreeNodeViewModel Overrides

        /// <summary>
        /// Returns the NFNode object managed by this view model.
        /// </summary>
        public override NFNode GetNode()
        {
            return this._Node;
        }

        /// <summary>
        /// Sets the NFNode object managed by this view model.
        /// </summary>
        /// <param name="Node">The object to be managed.</param>
        public override void SetNode(NFNode Node)
        {
            // The "as" cast leaves _Node null when Node is another NFNode type. Unlike the
            // StructureNode setter, this method neither updates the base Node nor raises a
            // notification.
            this._Node = Node as NFStructureNode;
        }

        /// <summary>
        /// Reloads the data of the managed object from the module.
        /// </summary>
        /// <param name="Select">Indicates if the node should be selected after loading.</param>
        /// <param name="Expand">Indicates if the node should force the expansion after loading.</param>
        /// <param name="RestoreExpandState">Indicates if the node should has to bee opened after loading previously to the reload.</param>
        /// <param name="MasterRefresh">If true, all linked nodes of this node's master is refreshed as well</param>
        public override void Reload(Boolean Select = true, Boolean Expand = false, Boolean RestoreExpandState = false, Boolean MasterRefresh = true)
        {
            // The whole tree selection is cleared first, so the optional Select step below starts
            // from an unselected state and can raise a fresh selection change.
            this.ProjectStructureViewModel.UnselectAll();

            // The current instance is kept so that it can be compared with, and disposed after,
            // the replacement.
            NFStructureNode node = this.StructureNode;
            // The replacement comes from the project manager's in-memory tree by Id. When the
            // lookup returns null the method does nothing more; the earlier UnselectAll is the
            // only effect.
            NFStructureNode newNode = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.FindStructureNodeById(node.Id);
            if (newNode != null)
            {
                // ChildrenLoaded becomes true while the other flags are lowered. Relation columns
                // and list items are then fetched again on the next selection, and LoadNextLevel
                // loads again instead of returning early.
                this.ChildrenLoaded = true;
                this.RelationColumnsLoaded = false;
                this.ListItemsLoaded = false;
                this.NextLevelLoaded = false;

                // All child view models are discarded. If the new node has children, one dummy
                // child stands in for them, so the expander still shows and LoadAndAddChildren,
                // which proceeds only while a dummy is present, rebuilds them on demand.
                this.Children.Clear();
                if (newNode.Children.Count > 0)
                {
                    this.Children.Add(NFTreeNodeViewModel.DummyChild);
                }
                

                // The expansion state is saved, then the node is collapsed before the swap, so a
                // later assignment of true is a real change of value.
                Boolean IsExpandedValue = this.IsExpanded;
                this.IsExpanded = false;
                // Swapping the instance updates Node and raises the StructureNode notification;
                // Refresh then recomputes the category and re-raises the display properties from
                // the new node.
                this.StructureNode = newNode;
                this.Refresh();
                // The old node instance is disposed only after the view model has switched to the
                // new one, and only if it is another one: the project's tree hands back the node it
                // keeps, whose handlers mark its changes for saving.
                if (!ReferenceEquals(node, newNode))
                {
                    node.Dispose();
                }
                
                // Select reselects the node after the UnselectAll above.
                if (Select)
                {
                    this.IsSelected = true;
                }
                // Expand forces expansion. Otherwise RestoreExpandState reopens the node only if
                // it was open before the reload. Example: Expand false, RestoreExpandState true
                // and previously expanded gives expanded; previously collapsed stays collapsed.
                if (Expand)
                {
                    this.IsExpanded = true;
                }
                else if (RestoreExpandState && IsExpandedValue)
                {
                    this.IsExpanded = true;
                }

                // Only a master view triggers ReloadLinkedNodes for itself; a link view skips this
                // step.
                if (!this.IsLink)
                {
                    this.ProjectStructureViewModel.ReloadLinkedNodes(this);
                }
                
            }
        }

        /// <summary>
        /// Refreshes the view model.
        /// </summary>
        public override void Refresh()
        {
            // The two branches differ only in the true or false passed to GetFullCategoryName, so
            // the same node can resolve to a different category when it is shown as a link.
            if (this.IsLink)
            {
                this.Category = this.ProjectStructureViewModel.SystemService.GetCategory(GetNode().DomainObjectType, GetNode().GetFullCategoryName(true));
            }
            else
            {
                this.Category = this.ProjectStructureViewModel.SystemService.GetCategory(GetNode().DomainObjectType, GetNode().GetFullCategoryName(false));
            }

            // These notifications cover properties computed in the base class. Bindings re-read
            // the title and the link, copy and reference markers after a node swap or a category
            // change.
            this.RaisePropertyChanged("NodeTitle");
            this.RaisePropertyChanged("IsLink");
            this.RaisePropertyChanged("IsSyncCopy");
            this.RaisePropertyChanged("IsInternalReference");
            this.RaisePropertyChanged("IsExternalReference");
        }

        /// <summary>
        /// Clears the managed object's children.
        /// </summary>
        public override void Reset()
        {
            // Empties the model node's children and relation columns as well as the view children,
            // then lowers every load flag. The next expansion or selection therefore reloads
            // everything from the repository.
            this._Node.Children.Clear();
            this._Node.RelationColumns.Clear();
            this.ChildrenLoaded = false;
            this.RelationColumnsLoaded = false;
            this.ListItemsLoaded = false;
            this.NextLevelLoaded = false;
            // A single dummy child is left so the node still shows as expandable.
            // LoadAndAddChildren returns 0 unless a dummy is present, so the dummy is also what
            // lets it run again.
            this.Children.Clear();
            this.Children.Add(NFTreeNodeViewModel.DummyChild);
            this.IsExpanded = false;
        }

        /// <summary>
        /// This method is invoked when the 'IsSelected' property is changed.
        /// </summary>
        public override void SelectionChanged(Boolean Selected)
        {
            // Nothing happens while the tree has selection events switched off, and a change to
            // unselected is ignored; only a change to selected does the work below.
            if (this.ProjectStructureViewModel.SelectionEvents)
            {
                if (Selected)
                {
                    // Busy-Feedback via Mauscursor.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The active structure item and tree are recorded on the shared service.
                    // OnCopyAttachmentToClipboard and OnNewDocumentListItem later read the engine
                    // and repository from there.
                    this.ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel = this.ProjectStructureViewModel.MyStructureItemViewModel;
                    this.ProjectStructureViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel = this.ProjectStructureViewModel;

                    // The annotation currently being edited is saved before this node's data is
                    // loaded and shown.
                    this.ProjectStructureViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
                    
                    // Relation columns are fetched on first selection only. The in-memory list is
                    // cleared before adding, so columns that were already present are not doubled.
                    if (!this.RelationColumnsLoaded)
                    {
                        this._Node.RelationColumns.Clear();

                        // The repository is asked by engine postfix, repository Id and node Id.
                        // Each returned column is added through AddRelationColumn, so the node
                        // sets up its own link to the column.
                        foreach (var relationColumn in this.ProjectStructureViewModel.RepositoryService.GetStructureNodeRelationColumns(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._Node.Id).ToList())
                        {
                            this._Node.AddRelationColumn(relationColumn);
                        }

                        this.RelationColumnsLoaded = true;
                    }
                    // List items are then fetched for every column, including columns loaded just
                    // above, and each item is appended with index -1. Both flags stay true until
                    // Reload or Reset lowers them, so selecting the node again costs no repository
                    // calls.
                    if (!this.ListItemsLoaded)
                    {
                        foreach (NFRelationColumn rc in this._Node.RelationColumns)
                        {
                            foreach (NFListItem item in this.ProjectStructureViewModel.RepositoryService.GetListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, rc.Id, true, true, true, true, true).ToList())
                            {
                                rc.AddListItem(item, -1, true);
                            }
                        }

                        this.ListItemsLoaded = true;
                    }

                    // While the attachment dialog is open, the full selection work is skipped and
                    // only the selected view model is recorded.
                    if (!this.ProjectStructureViewModel.InfrastructureClientService.AttachmentDialogIsActive)
                    {

                        // An undo entry for the selection change is recorded only when the
                        // selection moves from another view model to this one. Reselecting the
                        // same view model records nothing.
                        if (this.ProjectStructureViewModel.SelectedNodeViewModel != this)
                        {
                            // oldNodeGuid holds this view's Id and newNodeGuid the Id of the view
                            // selected until now, using the link entry's Id for links. With no
                            // previous selection, both get this view's Id.
                            Guid oldNodeGuid = this.IsLink ? this.LinkNode.Id : this.GetNode().Id;

                            Guid newNodeGuid = (this.ProjectStructureViewModel.SelectedNodeViewModel != null) ?
                                ((this.ProjectStructureViewModel.SelectedNodeViewModel.IsLink) ?
                                     this.ProjectStructureViewModel.SelectedNodeViewModel.LinkNode.Id :
                                     this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id) :
                                    oldNodeGuid;

                            this.ProjectStructureViewModel.CommandManager.AddSelectedTreeNodeChangedAction(this.ProjectStructureViewModel.MyStructureItemViewModel, newNodeGuid, oldNodeGuid);
                            

                            // A previously selected project node view model is deselected
                            // explicitly; other previous selections are left as they are.
                            if (this.ProjectStructureViewModel.SelectedNodeViewModel is NFProjectNodeViewModel)
                            {
                                this.ProjectStructureViewModel.SelectedNodeViewModel.IsSelected = false;
                            }
                        }

                        // Children are loaded without force, so a level already loaded is not
                        // fetched again on reselection.
                        this.LoadNextLevel(false);

                        // The selection is recorded both on this tree and in the static global
                        // slot shared across trees.
                        this.ProjectStructureViewModel.SelectedNodeViewModel = this;
                        NFProjectStructureViewModel.SelectedViewModelGlobal = this;

                        // Subscribers receive the model node itself, not the view model.
                        this.ProjectStructureViewModel.EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Publish(this._Node);

                        // The viewer follows the selection only if the setting is on and no list
                        // item selection is pending, that is SelectListItemGuid equals Guid.Empty.
                        // A node with attachments is published after its repository Id is stamped
                        // on it; otherwise the viewer is cleared with the "$FromStructure" marker.
                        if (this.ProjectStructureViewModel.SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false) && this.ProjectStructureViewModel.InfrastructureClientService.SelectListItemGuid == Guid.Empty)
                        {
                            if (this.GetNode().HasAttachments)
                            {
                                this.GetNode().MyRepositoryId = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id;
                                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(this.GetNode());
                            }
                            else
                            {
                                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFClearViewerEvent>().Publish("$FromStructure");
                            }
                        }

                        // With the LicenseManager6 flag set, the relation column summary built by
                        // GetRelationColumnDataString is sent to the PDF editor under the key
                        // "_RelationColumnData".
                        if (this.ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
                        {
                            this.ProjectStructureViewModel.InfrastructureClientService.SendToPdfEditor("_RelationColumnData", this.GetRelationColumnDataString(), true, 10000);
                        }
                    }
                    else
                    {
                        // The attachment dialog branch skips loading, events and undo, but still
                        // makes this view the selected one on the tree and globally.
                        this.ProjectStructureViewModel.SelectedNodeViewModel = this;
                        NFProjectStructureViewModel.SelectedViewModelGlobal = this;
                    }
                    // Command states are updated after every handled selection, whichever branch
                    // ran.
                    this.ProjectStructureViewModel.UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Loads the subsequent level.
        /// </summary>
        public override Boolean LoadNextLevel(Boolean Force = false)
        {
            // The lock serialises concurrent calls on this view model. A second caller waits, then
            // sees NextLevelLoaded and returns true without loading again.
            lock (this._LockLoadNextLevelObject)
            {
                // Without Force, a level that is already loaded returns at once. With Force the
                // load runs anyway, though LoadAndAddChildren still returns early when no dummy
                // child is present.
                if (Force == false && this.NextLevelLoaded)
                {
                    return true;
                }

                Mouse.OverrideCursor = Cursors.Wait;

                this.LoadAndAddChildren();

                this.NextLevelLoaded = true;
                
                // While the tree is in an expanding operation, the wait cursor is left in place
                // for that operation to reset.
                if (!this.ProjectStructureViewModel.Expanding)
                {
                    Mouse.OverrideCursor = null;
                }

                // Both return paths give true.
                return true;
            }


        }

        /// <summary>
        /// Loads the children from the module to the managed object.
        /// </summary>
        /// <returns>The number of children that have been added to the managed object</returns>
        public override Int32 LoadAndAddChildren()
        {
            // Children are built only while the dummy child is present. Otherwise the existing
            // view children count as current and 0 is returned, not the real child count.
            if (!this.HasDummyChild)
            {
                return 0;
            }

            // The dummy is removed before the real child view models are added, so the dummy and
            // real children never coexist.
            this.Children.Clear();

            List<NFStructureNode> nodes = null;
            // Child nodes come from the project manager's tree by this node's Id.
            nodes = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.GetStructureNodeChildren(this._Node.Id);

            // If a structure node has an external reference, we need a real copy for comparative reasons,
            // so we update the externally pointing nodes.
            Dictionary<Guid, NFStructureNode> externalNodes = new Dictionary<Guid, NFStructureNode>();
            // First pass: for each link child, find the master it points to, keyed by LinkedToId.
            // The search tries, in order, a view already in the tree, then a sibling in this same
            // list; failing both, a null placeholder is stored to be fetched in one batch.
            foreach (NFStructureNode Node in nodes)
            {
                if (Node.IsLink)
                {
                    NFTreeNodeViewModel Linkee = this.ProjectStructureViewModel.FindTreeNode(Node.LinkedToId, true, false);
                    if (Linkee != null)
                    {
                        if (!externalNodes.ContainsKey(Node.LinkedToId))
                        {
                            // Only the first entry per target Id is kept, so several links to the
                            // same master share one master instance.
                            externalNodes.Add(Node.LinkedToId, Linkee.GetNode() as NFStructureNode);
                        }
                    }
                    else
                    {
                        // A sibling loaded in this same call can serve as the master, which saves
                        // a repository request for it.
                        NFStructureNode loadedNode = nodes.SingleOrDefault(sn => sn.Id == Node.LinkedToId);
                        if (loadedNode == null)
                        {
                            if (!externalNodes.ContainsKey(Node.LinkedToId))
                            {
                                externalNodes.Add(Node.LinkedToId, null);
                            }
                        }
                        else
                        {
                            if (!externalNodes.ContainsKey(Node.LinkedToId))
                            {
                                externalNodes.Add(Node.LinkedToId, loadedNode);
                            }
                        }
                    }
                }
            }
            // Second step: all targets still holding null are fetched together. Example: links to
            // masters X and Y, neither shown nor loaded, lead to one GetStructureNodesById call
            // for X and Y.
            List<Guid> guidList = externalNodes.Where(Kvp => Kvp.Value == null).Select(Kvp => Kvp.Key).ToList();
            if (guidList.Any())
            {
                IList<NFStructureNode> givenNodes = null;
                givenNodes = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.GetStructureNodesById(guidList);
                
                // The placeholders are removed first and only the returned nodes are added back. A
                // target the repository does not return therefore drops out of the map entirely.
                foreach (Guid guid in guidList)
                {
                    externalNodes.Remove(guid);
                }
                foreach (NFStructureNode givenNode in givenNodes)
                {
                    externalNodes.Add(givenNode.Id, givenNode);
                }
            }

            // The second pass adds the children in list order. A link whose target is not in the
            // map is skipped and gets no view model.
            foreach (NFStructureNode Node in nodes)
            {
                if (Node.IsLink)
                {
                    if (externalNodes.ContainsKey(Node.LinkedToId))
                    {
                        // Links are added with no expand, no select and no save, with the master
                        // from the map, ChangeSortIndex true, not new and no link refresh. The
                        // view model then shows the master with the link entry attached.
                        this.AddChildNode(Node, false, false, false, externalNodes[Node.LinkedToId], true, false, false);
                    }
                }
                else
                {
                    // Plain children use every default, so they are neither saved nor do they
                    // trigger a link refresh.
                    this.AddChildNode(Node);
                }
            }

            // AddChildNode sets ChildrenModified on every add, so it is lowered here; a fresh load
            // does not count as a modification.
            this.ChildrenLoaded = true;
            this.ChildrenModified = false;
            // The count is taken from the model node's children, not from the view children.
            return this._Node.Children.Count;
        }

        /// <summary>
        /// Add a node may be a link to the tree view.
        /// </summary>
        /// <param name="NewNode">The node to be added.</param>
        /// <param name="ExpandParent"> If true the parent node will be expanded. </param>
        /// <param name="SelectNewNode"> If true the new node will be selected. </param>
        /// <param name="Save"> If true the new node will be saved to the reposiory. </param>
        /// <param name="MasterNode"> If given, the node's master to be compared for changes. </param>
        /// <param name="ChangeSortIndex"> If true the sort index of the new node will be changed to match the position in the view. </param>
        /// <param name="IsNewNode">Indicates if this view model is for a new node or for a previously loaded node otherwise.</param>
        /// <param name="RefreshAllLinks">Enforce refreshing of all linked nodes.</param>
        public override NFTreeNodeViewModel AddChildNode(NFStructureNode NewNode, Boolean ExpandParent = false, Boolean SelectNewNode = false, Boolean Save = false, NFStructureNode MasterNode = null, Boolean ChangeSortIndex = true, Boolean IsNewNode = false, Boolean RefreshAllLinks = false)
        {
            // Expanding at the start opens the parent before the insertion; the same flag later
            // collapses and re-expands it once the child is in place.
            if (ExpandParent)
            {
                this.IsExpanded = true;
            }

            // The node enters the model children at position SortIndex - 1, before the sort index
            // is normalised below. Example: SortIndex 2 inserts at model index 1.
            this._Node.AddChild(NewNode, NewNode.SortIndex - 1);
            
            // The sort index moves to the end when it is 0 or less, or when ChangeSortIndex is set
            // and the index lies past the end. Example: with 4 view children, SortIndex 0, or 9
            // with ChangeSortIndex, becomes 5; SortIndex 3 stays 3.
            if ((NewNode.SortIndex <= 0) || ((ChangeSortIndex) && (NewNode.SortIndex > this.Children.Count + 1)))
            {
                NewNode.SortIndex = this.Children.Count + 1;
                // Only Unchanged entities are promoted to Modified; Added or Deleted states are
                // kept.
                if (NewNode.State == NFEntityState.Unchanged)
                {
                    NewNode.State = NFEntityState.Modified;
                }
            }

            // Without Save the result stays Success, so a view model is created. With Save, a
            // failed save returns null and no view model is created, while the model child added
            // above remains.
            NFSaveResult SaveResult = NFSaveResult.Success;

            if (Save)
            {
                SaveResult =
                    this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(
                        this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                        NewNode, true, null, true, true);
            }

            if (SaveResult == NFSaveResult.Success)
            {
                NFStructureNodeNodeViewModel ViewModel;
                // A link with a known master is shown through a view model of the master with the
                // link entry attached. A link without a master goes to the other branch and is
                // shown as itself.
                if (NewNode.IsLink && MasterNode != null)
                {
                    ViewModel = new NFStructureNodeNodeViewModel(this.ProjectStructureViewModel, this, MasterNode, true, NewNode, IsNewNode);
                    // StructureNodeViewModels maps a node Id to every view model that shows the
                    // node. Links register under the master's Id, so all views of one master can
                    // be found together.
                    if (this.ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(MasterNode.Id))
                    {
                        this.ProjectStructureViewModel.StructureNodeViewModels[MasterNode.Id].Add(ViewModel);
                    }
                    else
                    {
                        this.ProjectStructureViewModel.StructureNodeViewModels.Add(MasterNode.Id, new List<NFTreeNodeViewModel> { ViewModel });
                    }
                }
                else
                {
                    ViewModel = new NFStructureNodeNodeViewModel(this.ProjectStructureViewModel, this, NewNode, false, null, IsNewNode);
                    if (this.ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(NewNode.Id))
                    {
                        this.ProjectStructureViewModel.StructureNodeViewModels[NewNode.Id].Add(ViewModel);
                    }
                    else
                    {
                        this.ProjectStructureViewModel.StructureNodeViewModels.Add(NewNode.Id, new List<NFTreeNodeViewModel> { ViewModel });
                    }
                }

                // If the node has model children but the new view model has no view children, a
                // dummy child makes it expandable, and NextLevelLoaded false lets LoadNextLevel
                // build the children on demand.
                if (NewNode.Children.Any() && (!ViewModel.Children.Any()))
                {
                    ViewModel.Children.Add(NFTreeNodeViewModel.DummyChild);
                    ViewModel.ChildrenLoaded = true;
                    ViewModel.NextLevelLoaded = false;
                }

                // Determines where the node should be added to.
                if (NewNode.SortIndex >= this.Children.Count + 1)
                {
                    // Add node when SortIndex is higher than the number of child nodes
                    this.Children.Add(ViewModel);
                }
                else
                {
                    // Add node when SortIndex is between 1 and max. number of child nodes...
                    this.Children.Insert(NewNode.SortIndex - 1, ViewModel);
                }
                // Collapsing and then expanding forces a real change of IsExpanded after the
                // insertion, even though the parent was already expanded at the start of the
                // method.
                if (ExpandParent)
                {
                    this.IsExpanded = false;
                    this.IsExpanded = true;
                }
                // The new view model ends up as the only selected node.
                if (SelectNewNode)
                {
                    this.ProjectStructureViewModel.UnselectAll();
                    ViewModel.IsSelected = true;
                }

                // A node that belongs to a sync group is registered in the controller's sync copy
                // map for this project item under the group and its own Id.
                if (NewNode.SyncGroup != Guid.Empty)
                {
                    this.ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(this.ProjectStructureViewModel.MyStructureItemViewModel, NewNode.SyncGroup, NewNode.Id);
                }

                // New nodes, or callers that ask for it, trigger a reload of this parent's linked
                // views, so links to the parent show the new child.
                if (IsNewNode || RefreshAllLinks)
                {
                    // Refresh all linked nodes of this node's master recursively
                    this.ProjectStructureViewModel.ReloadLinkedNodes(this);
                }
                // The parent is marked modified only when a view model was actually added.
                this.ChildrenModified = true;
                return ViewModel;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Add a list item node to the tree view.
        /// </summary>
        /// <param name="Item">The list item to be added.</param>
        /// <param name="ExpandParent"> If true the parent node will be expanded. </param>
        /// <param name="SelectNewNode"> If true the new node will be selected. </param>
        /// <param name="Save"> If true the new node will be saved to the reposiory. </param>
        /// <param name="MasterItem"> If given, the node's master to be compared for changes. </param>
        /// <param name="ChangeSortIndex"> If true the sort index of the new node will be changed to match the position in the view. </param>
        public override NFTreeNodeViewModel AddChildItem(NFListItem Item, Boolean ExpandParent = false, Boolean SelectNewNode = false, Boolean Save = false, NFListItem MasterItem = null, Boolean ChangeSortIndex = true, Boolean IsNewItem = false)
        {
            if (ExpandParent)
            {
                this.IsExpanded = true;
            }

            // The sort index rule is the same as in AddChildNode. The item is not put into any
            // model collection here, and its state is not changed.
            if ((Item.SortIndex <= 0) || ((ChangeSortIndex) && (Item.SortIndex > this.Children.Count + 1)))
            {
                Item.SortIndex = this.Children.Count + 1;
            }
            
            NFSaveResult SaveResult = NFSaveResult.Success;

            // SaveListItem persists the item; on failure the method returns null and adds no view.
            if (Save)
            {
                SaveResult =
                    this.ProjectStructureViewModel.RepositoryService.SaveListItem(
                        this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                        Item, true, null, true, true);
            }

            if (SaveResult == NFSaveResult.Success)
            {

                NFListItemNodeViewModel ViewModel;
                // A link item with a master is shown through the master. Unlike AddChildNode,
                // items get no entry in StructureNodeViewModels and no sync map registration.
                if (Item.IsLink && MasterItem != null)
                {
                    ViewModel = new NFListItemNodeViewModel(this.ProjectStructureViewModel, this, MasterItem, true, Item, IsNewItem);

                }
                else
                {
                    ViewModel = new NFListItemNodeViewModel(this.ProjectStructureViewModel, this, Item, false, null, IsNewItem);
                }

                // Determines where the node should be added to.
                if (Item.SortIndex >= this.Children.Count + 1)
                {
                    // Add node when SortIndex is higher than the number of child nodes
                    this.Children.Add(ViewModel);
                }
                else
                {
                    // Add node when SortIndex is between 1 and max. number of child nodes...
                    this.Children.Insert(Item.SortIndex - 1, ViewModel);
                }
                // As in AddChildNode, collapsing and then expanding forces a real change of
                // IsExpanded after the insertion.
                if (ExpandParent)
                {
                    this.IsExpanded = false;
                    this.IsExpanded = true;
                }
                if (SelectNewNode)
                {
                    this.ProjectStructureViewModel.UnselectAll();
                    ViewModel.IsSelected = true;
                }
                return ViewModel;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a child node to the managed object.
        /// </summary>
        /// <param name="ChildNode">The child node to be added.</param>
        /// <param name="BeforeAfterNode">The node to be added before or after.</param>
        /// <param name="Before">Indicates if the child node should be added before the child node in BeforeAfterNode.</param>
        /// <param name="Save">Indicates if the target managed object should be saved after the operation.</param>
        public override void AddChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, Boolean Before = true, Boolean Save = true)
        {
            // Collects the nodes whose order or parent changed, so they can be saved at the end
            // either in one batch or one by one.
            List<NFStructureNode> SaveList = new List<NFStructureNode>();

            // The source project Id decides at the end whether this is a move inside the project
            // or from another one. When the child has no structure item view model, the Id stays
            // Guid.Empty.
            Guid sourceStructureItemGuid = Guid.Empty;
            if (ChildNode.MyStructureItemViewModel != null)
            {
                sourceStructureItemGuid = ChildNode.MyStructureItemViewModel.Project.Id;
            }

            // With an anchor, the child is placed next to it; without one, it is appended.
            if (BeforeAfterNode != null)
            {
                // For a link child the link entry moves, otherwise the child's own node. The
                // anchor is likewise resolved to its link entry when it is a link.
                if (ChildNode.IsLink)
                {
                    Int32 Index = this.StructureNode.Children.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                    // If the anchor's node is not a child of this node, the method returns before
                    // any change. Nothing is saved, and the child's Parent stays as it was.
                    if (Index < 0)
                    {
                        return;
                    }

                    // Before inserts at the anchor's index, otherwise right after it. Example:
                    // children A, B, C with anchor B at index 1 give A, X, B, C before and A, B,
                    // X, C after.
                    if (Before)
                    {
                        this.StructureNode.AddChild(ChildNode.LinkNode as NFStructureNode, Index);
                    }
                    else
                    {
                        this.StructureNode.AddChild(ChildNode.LinkNode as NFStructureNode, Index + 1);
                    }

                    // All children are renumbered 1 to n after the insert and all go into the save
                    // list, with Unchanged ones promoted to Modified. Example: after inserting X
                    // before B, A=1, X=2, B=3, C=4.
                    for (int i = 0; i < this.StructureNode.Children.Count; i++)
                    {
                        this.StructureNode.Children[i].SortIndex = i + 1;
                        if (this.StructureNode.Children[i].State == NFEntityState.Unchanged)
                        {
                            this.StructureNode.Children[i].State = NFEntityState.Modified;
                        }

                        SaveList.Add(this.StructureNode.Children[i]);
                    }

                    // The view list is updated at the same index as the model list, which keeps
                    // the two aligned as long as they hold the same children in the same order. A
                    // child already in the view is not moved.
                    if (!this.Children.Contains(ChildNode))
                    {
                        if (Before)
                        {
                            this.Children.Insert(Index, ChildNode);
                        }
                        else
                        {
                            this.Children.Insert(Index + 1, ChildNode);
                        }
                    }
                }
                else
                {
                    // Same steps as the link branch, applied to the child's own node.
                    Int32 Index = this.StructureNode.Children.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                    if (Index < 0)
                    {
                        return;
                    }

                    if (Before)
                    {
                        this.StructureNode.AddChild(ChildNode.GetNode() as NFStructureNode, Index);
                    }
                    else
                    {
                        this.StructureNode.AddChild(ChildNode.GetNode() as NFStructureNode, Index + 1);
                    }

                    for (int i = 0; i < this.StructureNode.Children.Count; i++)
                    {
                        this.StructureNode.Children[i].SortIndex = i + 1;
                        if (this.StructureNode.Children[i].State == NFEntityState.Unchanged)
                        {
                            this.StructureNode.Children[i].State = NFEntityState.Modified;
                        }

                        SaveList.Add(this.StructureNode.Children[i]);
                    }

                    if (!this.Children.Contains(ChildNode))
                    {
                        if (Before)
                        {
                            this.Children.Insert(Index, ChildNode);
                        }
                        else
                        {
                            this.Children.Insert(Index + 1, ChildNode);
                        }
                    }
                }
                
            }
            else
            {
                // When appending, SortIndex is set to 0 before AddChild, so the model's AddChild
                // decides the final position. Only the moved link entry is saved, not its
                // siblings.
                if (ChildNode.IsLink)
                {
                    ChildNode.LinkNode.SortIndex = 0;
                    this.StructureNode.AddChild(ChildNode.LinkNode as NFStructureNode);
                    if (ChildNode.LinkNode.State == NFEntityState.Unchanged)
                    {
                        ChildNode.LinkNode.State = NFEntityState.Modified;
                    }

                    SaveList.Add(ChildNode.LinkNode as NFStructureNode);

                    if (!this.Children.Contains(ChildNode))
                    {
                        this.Children.Add(ChildNode);
                    }
                }
                else
                {
                    // Same as the link branch for the child's own node: sort index 0, appended,
                    // promoted from Unchanged and saved alone.
                    ChildNode.GetNode().SortIndex = 0;
                    this.StructureNode.AddChild(ChildNode.GetNode() as NFStructureNode);
                    if (ChildNode.GetNode().State == NFEntityState.Unchanged)
                    {
                        ChildNode.GetNode().State = NFEntityState.Modified;
                    }

                    SaveList.Add(ChildNode.GetNode() as NFStructureNode);

                    if (!this.Children.Contains(ChildNode))
                    {
                        this.Children.Add(ChildNode);
                    }
                }
            }

            // The parent link and ChildrenModified are set on every path that gets this far, with
            // or without saving.
            ChildNode.Parent = this;
            this.ChildrenModified = true;

            if (Save)
            {
                // Inside one project a single batch save is enough. From another project each node
                // is saved on its own, and the moved node leaves its sync group and loses the
                // "_SyncCopy" category suffix.
                if (sourceStructureItemGuid == this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                {
                    this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, SaveList, true, false);
                }
                else
                {
                    // In the cross-project case, each node in the list is saved on its own. The
                    // moved node is found by reference among them.
                    NFStructureNode movedNode = ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode;
                    foreach (NFStructureNode node in SaveList)
                    {
                        if (node == movedNode)
                        {
                            node.SyncGroup = Guid.Empty;
                            // Example: the category "StructureNode_Standard_SyncCopy" becomes
                            // "StructureNode_Standard". ChildNode.Refresh recomputes the view's
                            // category, and the change is announced on the node as well.
                            if (node.Category.EndsWith("_SyncCopy"))
                            {
                                node.Category = node.Category.Substring(0, node.Category.Length - "_SyncCopy".Length);
                                ChildNode.Refresh();
                                node.NotifyPropertyChanged("Category");
                            }
                        }
                        // Each node is saved with the target project's engine and repository,
                        // whatever project it came from.
                        this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, node, true, null, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the given child from the target managed object.
        /// </summary>
        /// <param name="ChildNode">The child node to be removed.</param>
        /// <param name="Save">Indicates if the target managed object should be saved after the operation.</param>
        public override void RemoveChild(NFTreeNodeViewModel ChildNode, Boolean Save = true)
        {
            List<NFStructureNode> SaveList = new List<NFStructureNode>();

            // A link loses its link entry, any other child its own node; the shown master is left
            // untouched.
            if (ChildNode.IsLink)
            {
                this.StructureNode.RemoveChild(ChildNode.LinkNode as NFStructureNode);
            }
            else
            {
                this.StructureNode.RemoveChild(ChildNode.GetNode() as NFStructureNode);
            }

            // The remaining siblings are renumbered 1 to n and all forced to Modified, not only
            // the Unchanged ones. Example: removing B from A, B, C gives A=1, C=2.
            for (int i = 0; i < this.StructureNode.Children.Count; i++)
            {
                this.StructureNode.Children[i].SortIndex = i + 1;
                this.StructureNode.Children[i].State = NFEntityState.Modified;
                SaveList.Add(this.StructureNode.Children[i]);
            }

            // The whole renumbered sibling list is saved in one batch; without Save the changes
            // stay in memory only.
            if (Save)
            {
                this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, SaveList, true, false);
            }

            // The view child is removed after the save, and only if present. ChildrenModified is
            // set even when Save is false.
            if (this.Children.Contains(ChildNode))
            {
                this.Children.Remove(ChildNode);
            }
            this.ChildrenModified = true;
        }

        /// <summary>
        /// Reorders the given child from the target managed object.
        /// </summary>
        /// <param name="ChildNode">The child node to be reordered.</param>
        /// <param name="BeforeAfterNode">The node to be added before or after.</param>
        /// <param name="Before">Indicates if the child node should be added before the child node in BeforeAfterNode.</param>
        /// <param name="Save">Indicates if the target managed object should be saved after the operation.</param>
        public override void ReOrderChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, Boolean Before = true, Boolean Save = true)
        {
            // A null child is ignored. BeforeAfterNode is read below without a check and must not
            // be null.
            if (ChildNode == null)
            {
                return;
            }

            // If the anchor is not among the children, or is the child itself, nothing is changed
            // and nothing is saved.
            NFStructureNode Anchor = BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode;
            if (Anchor == (ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode) || !this.StructureNode.Children.Contains(Anchor))
            {
                return;
            }

            // The list is filled only after the child has been put back in, so it holds the final
            // order.
            List<NFStructureNode> SaveList = new List<NFStructureNode>();

            // The child is taken out of both lists first, so the anchor index is read from the
            // shortened list. Example: for A, B, C, D, moving D before B leaves A, B, C with B at
            // index 1, and D goes in at 1, giving A, D, B, C.
            if (this.StructureNode.Children.Contains(ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode))
            {
                this.StructureNode.Children.Remove(ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode);
            }
            if (this.Children.Contains(ChildNode))
            {
                this.Children.Remove(ChildNode);
            }
            Int32 Index = this.StructureNode.Children.IndexOf(Anchor);
            if (Index >= 0)
            {
                if (Before)
                {
                    this.StructureNode.Children.Insert(Index, ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode);
                }
                else
                {
                    this.StructureNode.Children.Insert(Index + 1, ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode);
                }
                // After the insert, every child is renumbered 1 to n and forced to Modified, and
                // all of them are queued for one batch save.
                for (int i = 0; i < this.StructureNode.Children.Count; i++)
                {
                    this.StructureNode.Children[i].SortIndex = i + 1;
                    this.StructureNode.Children[i].State = NFEntityState.Modified;
                    SaveList.Add(this.StructureNode.Children[i]);
                }

                // The view list takes the same index as the model list, which needs both to hold
                // the children in the same order.
                if (Before)
                {
                    this.Children.Insert(Index, ChildNode);
                }
                else
                {
                    this.Children.Insert(Index + 1, ChildNode);
                }

                if (Save)
                {
                    this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, SaveList, true, false);
                }
            }
            this.ChildrenModified = true;
        }

        /// <summary>
        /// Adds the list items in the collection ListItems to the list items in the managed object.
        /// </summary>
        /// <param name="SourceStructureItemViewModel">The StructureItemViewModel the list items come from.</param>
        /// <param name="ListItems">The list items to be added to the target managed object.</param>
        public override void AddListItems(NFStructureItemViewModel SourceStructureItemViewModel, IList<NFListItem> ListItems)
        {
            // The wait cursor stays for the whole move, including the target and source saves.
            Mouse.OverrideCursor = Cursors.Wait;

            // Each item overwrites these holders, so after the loop they refer to the source of
            // the last item only; the clean-up at the end renumbers that one container.
            NFRelationColumn RemovedRelationColumnSource = null;
            NFListItem RemovedListItemSource = null;

            foreach (NFListItem ListItem in ListItems)
            {
                // An item is detached from its relation column if it has one, otherwise from its
                // parent list item; an item with neither is added without detaching.
                if (ListItem.RelationColumn != null)
                {
                    RemovedRelationColumnSource = ListItem.RelationColumn;
                    ListItem.RelationColumn.RemoveListItem(ListItem);
                }
                else if (ListItem.ListItemParent != null)
                {
                    RemovedListItemSource = ListItem.ListItemParent;
                    ListItem.ListItemParent.RemoveChild(ListItem);
                }

                // Only Unchanged items are promoted to Modified, so newly created items keep their
                // Added state for the save.
                if (ListItem.State == NFEntityState.Unchanged)
                {
                    ListItem.State = NFEntityState.Modified;
                }

                // The target is the node's first relation column by default, or the column whose
                // title matches, ignoring case, the title the cut/copy manager recorded for this
                // item. With no relation columns at all, the item goes onto the node directly.
                NFRelationColumn target = null;
                if (this._Node.RelationColumns.Any())
                {
                    target = this._Node.RelationColumns.First();

                    if (this.ProjectStructureViewModel.CutCopyPasteManager.ListItemGuidRelationColumnTitleMap.ContainsKey(ListItem.Id))
                    {
                        NFRelationColumn relationColumnForPaste = this._Node.RelationColumns.FirstOrDefault(n => n.Title.Equals(this.ProjectStructureViewModel.CutCopyPasteManager.ListItemGuidRelationColumnTitleMap[ListItem.Id], StringComparison.InvariantCultureIgnoreCase));
                        if (relationColumnForPaste != null)
                        {
                            target = relationColumnForPaste;
                        }
                    }

                    // Example: RelationRowIndex 2 ensures tags with SortIndex 0, 1 and 2, each
                    // created with the row text followed by 1, 2 or 3 when missing. Row titles are
                    // only ensured when the node has relation columns.
                    for (Int32 Index = 0;
                              Index <= ListItem.RelationRowIndex;
                              Index++)
                    // Make sure that the target node contains a RelationRowTitle
                    // for each row up to max(RelationRowIndex of all list items).
                    {
                        // An existing tag is matched by name, ignoring case, and by its zero-based
                        // SortIndex.
                        NFTag rowTitle = this._Node.Tags.FirstOrDefault(n => n.Name.Equals("$NF_RelationRowTitle", StringComparison.InvariantCultureIgnoreCase) && n.SortIndex == Index);
                        if (rowTitle == null)
                        {
                            rowTitle = NFTag.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id);
                            rowTitle.Type = "String";
                            rowTitle.Name = "$NF_RelationRowTitle";
                            rowTitle.SortIndex = Index;
                            // Row numbers shown to the user are one-based while SortIndex is
                            // zero-based. The invariant culture keeps the digits free of culture
                            // formatting.
                            rowTitle.ValueString = Strings.NFRelationRowViewModel_NFRelationRowViewModel_Zeile_ + " " + (Index + 1).ToString(CultureInfo.InvariantCulture);
                            this._Node.AddTag(rowTitle);
                        }
                    }
                }

                // In both branches the position returned by AddListItem becomes the item's
                // SortIndex; the column path appends with index -1 and passes true.
                if (target == null)
                {
                    ListItem.SortIndex = this._Node.AddListItem(ListItem);
                }
                else
                {
                    ListItem.SortIndex = target.AddListItem(ListItem, -1, true);
                }

                // Items coming from another project leave their sync group and lose the
                // "_SyncCopy" category suffix, as in AddChild.
                if (SourceStructureItemViewModel.Project.Id != this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                {
                    ListItem.SyncGroup = Guid.Empty;
                    if (ListItem.Category.EndsWith("_SyncCopy"))
                    {
                        ListItem.Category = ListItem.Category.Substring(0, ListItem.Category.Length - "_SyncCopy".Length);
                    }
                }
            }

            // Save the target structure node
            this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._Node, true, null, true, false);

            // The source container is renumbered 1 to n and all its items are forced to Modified.
            // They are then saved with the source item's engine and repository, closing the gap
            // left by the moved items. Example: source items a, b, c with b moved leave a=1, c=2.
            if (RemovedRelationColumnSource != null)
            {
                for (Int32 Index = 0; Index < RemovedRelationColumnSource.ListItems.Count; Index++)
                {
                    RemovedRelationColumnSource.ListItems[Index].SortIndex = Index + 1;
                    RemovedRelationColumnSource.ListItems[Index].State = NFEntityState.Modified;
                }

                if (this.ProjectStructureViewModel.RepositoryService.SaveListItems(SourceStructureItemViewModel.Engine.EndpointNamePostfix, SourceStructureItemViewModel.Repository.Id, RemovedRelationColumnSource.ListItems, true, false) == NFSaveResult.Success)
                {
                }
            }
            else if (RemovedListItemSource != null)
            {
                // A source parent list item is handled the same way through its children.
                for (Int32 Index = 0; Index < RemovedListItemSource.Children.Count; Index++)
                {
                    RemovedListItemSource.Children[Index].SortIndex = Index + 1;
                    RemovedListItemSource.Children[Index].State = NFEntityState.Modified;
                }

                this.ProjectStructureViewModel.RepositoryService.SaveListItems(SourceStructureItemViewModel.Engine.EndpointNamePostfix, SourceStructureItemViewModel.Repository.Id, RemovedListItemSource.Children, true, false);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Saves the managed object.
        /// </summary>
        /// <param name="FullTextUpdateAndConcurrencyDialog">Indicates if optimistic concurrency checks and full text updates should be performed.</param>
        public override void Save(Boolean FullTextUpdateAndConcurrencyDialog = true)
        {
            // Before a node will be saved to module, all existing sync copies must be refreshed first.
            // The Method returns the refreshed copies which are save into the module here:
            var synCopies = this.ProjectStructureViewModel.ProjectController.RefreshLoadedSyncCopies(this.ProjectStructureViewModel.MyStructureItemViewModel, this._Node);

            // The refreshed sync copies are passed along with the node so the repository saves
            // them in the same call. The last two arguments both take
            // FullTextUpdateAndConcurrencyDialog.
            this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(
                this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                this._Node, false, synCopies, FullTextUpdateAndConcurrencyDialog, FullTextUpdateAndConcurrencyDialog);

            // A null result becomes an empty list, and this node is added if it is missing. Every
            // refreshed copy and this node then have their tree views refreshed.
            if (synCopies == null)
            {
                synCopies = new List<NFNode>();
            }
            if (!synCopies.Contains(this.GetNode()))
            {
                synCopies.Add(this.GetNode());
            }

            // Each view returned by FindTreeNodes for these nodes re-reads its category and
            // display properties.
            foreach (NFTreeNodeViewModel viewModel in this.ProjectStructureViewModel.FindTreeNodes(synCopies))
            {
                viewModel.Refresh();
            }

        }

        /// <summary>
        /// Adds the given NFAttachment object to the current NFNode managed by the target node.
        /// </summary>
        /// <param name="TreeNode">The node that should be checked for attachments.</param>
        /// <param name="Attachment">The node to the checked for attachments.</param>
        public override NFNode AddAttachment(NFTreeNodeViewModel TreeNode, NFAttachment Attachment)
        {
            // Only structure nodes take attachments here; any other node type returns null without
            // side effects.
            if (TreeNode.GetNode().DomainObjectType != (int)NFDomainObjectType.StructureNode)
            {
                return null;
            }
            NFStructureNode StructureNode = null;
            // On a link the attachment goes to the link entry, not to the master.
            if (TreeNode.IsLink)
            {
                StructureNode = TreeNode.LinkNode as NFStructureNode;
            }
            else
            {
                StructureNode = TreeNode.GetNode() as NFStructureNode;
            }
            if (StructureNode != null)
            {
                // The attachment is saved first, as Added. Only on success is it added to the
                // node, recorded as an undoable create and used to recompute the node's category.
                // On failure the node is still refreshed and returned, unchanged.
                Attachment.State = NFEntityState.Added;
                if (this.ProjectStructureViewModel.RepositoryService.SaveAttachment(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, Attachment, true) == NFSaveResult.Success)
                {
                    StructureNode.AddAttachment(Attachment);
                    this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.MyStructureItemViewModel, Attachment, StructureNode.GetParent() as NFNode);
                    // The new category comes from GetCategoryString, so an internal document's
                    // file extension can decide the node's icon.
                    StructureNode.Category = this.GetCategoryString(Attachment);
                }
                TreeNode.Refresh();
            }
            return StructureNode;
        }

        /// <summary>
        /// Deletes all attachments from the current NFNode managed by the target node.
        /// </summary>
        /// <param name="TreeNode">The node that should be checked for attachments.</param>
        /// <param name="RefreshAttachmentsDocumentGuids">An output variable to where the guids of the deleted scans should be added.</param>
        public override NFNode DeleteAttachment(NFTreeNodeViewModel TreeNode, ICollection<Guid> RefreshAttachmentsDocumentGuids)
        {
            // Like AddAttachment, only structure nodes are handled; other types return null.
            if (TreeNode.GetNode().DomainObjectType != (int)NFDomainObjectType.StructureNode)
            {
                return null;
            }
            NFStructureNode StructureNode = null;
            if (TreeNode.IsLink)
            {
                StructureNode = TreeNode.LinkNode as NFStructureNode;
            }
            else
            {
                StructureNode = TreeNode.GetNode() as NFStructureNode;
            }
            // Nodes without attachments return null; OnDeleteAttachment then skips the sync group
            // follow-up for them.
            if (StructureNode != null && StructureNode.HasAttachments)
            {
                foreach (NFAttachment DeleteAttachment in StructureNode.Attachments.ToList())  // Copy because we want to delete from original collection.
                {
                    // Each attachment is deleted in the repository on its own. Only successful
                    // deletes are removed from the node, get an undo record and add their document
                    // Id, once, to the caller's collection.
                    Boolean Success =
                        this.ProjectStructureViewModel.RepositoryService.DeleteAttachment(
                            this.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                            this.MyStructureItemViewModel.Repository.Id,
                            DeleteAttachment.Id);

                    if (Success)
                    {
                        this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.MyStructureItemViewModel, DeleteAttachment, StructureNode.GetParent() as NFNode);
                        StructureNode.RemoveAttachment(DeleteAttachment);

                        if (!RefreshAttachmentsDocumentGuids.Contains(DeleteAttachment.DocumentId))
                        {
                            RefreshAttachmentsDocumentGuids.Add(DeleteAttachment.DocumentId);
                        }
                    }
                }
                // The flag and the standard category are set after the loop, whatever each delete
                // returned.
                StructureNode.HasAttachments = false;
                StructureNode.Category = "StructureNode_Standard";
                TreeNode.Refresh();
            }
            else
            {
                return null;
            }
            return StructureNode;
        }

        /// <summary>
        /// Gets the RelationcColumn data in the state of unloaded ListItems as a formatted string.
        /// </summary>
        /// <returns>Unloaded RelationColumn data as a formatted string.</returns>
        public override string GetRelationColumnDataString()
        {
            // Builds one "Title~R,G,B" entry per relation column and joins the entries with "|".
            // Example: "Standard" with colour 0,0,0 and "Notes" with 255,0,0 give
            // "Standard~0,0,0|Notes~255,0,0". A null node gives an empty string.
            string res = "";
            if (this._Node != null)
            {
                foreach (NFRelationColumn RelationColumn in this._Node.RelationColumns)
                {
                    NFCategory RelationColumnCategory = this.ProjectStructureViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, RelationColumn.Category);
                    string entry = String.Format("{0}~{1},{2},{3}",
                                                          RelationColumn.Title,
                                                          RelationColumnCategory.ColorR,
                                                          RelationColumnCategory.ColorG,
                                                          RelationColumnCategory.ColorB);
                    // The separator is skipped while the result is empty or whitespace, so it only
                    // goes between entries.
                    if (!String.IsNullOrWhiteSpace(res))
                    {
                        res += "|";
                    }
                    res += entry;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns a string that represents the current NFTreeNodeViewModel.
        /// </summary>
        public override String ToString()
        {
            // The title is wrapped in single quotes; without a node the text is a single question
            // mark.
            if (this.StructureNode != null)
            {
                return "'" + this.StructureNode.Title + "'";
            }
            return "?";
        }

        /// <summary>
        /// OnCut Event Handler.
        /// </summary>
        public override void OnCut()
        {
            // Collects the distinct nodes of all non-null selected views, using the link entry for
            // links, and flags each contributing view as cut. A second view of a node already
            // collected is neither added nor flagged.
            List<NFNode> nodes = new List<NFNode>();
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                if (node.IsLink)
                {
                    if (!nodes.Contains(node.LinkNode))
                    {
                        nodes.Add(node.LinkNode);
                        node.IsClipboardCut = true;
                    }
                }
                else if (!nodes.Contains(node.GetNode()))
                {
                    nodes.Add(node.GetNode());
                    node.IsClipboardCut = true;
                }
            }
            // The clipboard call gets false and true here, while OnCopy passes false and false;
            // the last argument is the only difference between cut and copy.
            this.ProjectStructureViewModel.CopyNodesToClipboard(nodes, false, true);
            // Command states are updated so that commands checking IsClipboardCut see the new
            // flags.
            this.UpdateCommandStates();
        }

        /// <summary>
        /// Determines if the Cut command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanCut()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (this.ProjectStructureViewModel.SelectedNodes.Count == 0)
            {
                return false;
            }

            // Do not allow to cut system nodes
            if (this.GetNode().LogicalType == 22 ||
                this.GetNode().LogicalType == 24 ||
                this.GetNode().LogicalType == 26)
            {
                // The LogicalType values 22, 24 and 26 are checked only on this view model's own
                // node, not on each selected node.
                return false;
            }

            // Only allow cut when all selected nodes are on the same tree node level
            NFTreeNodeViewModel parent = this.ProjectStructureViewModel.SelectedNodes[0].Parent;
            // Every selected node must share the first selected node's parent; a node whose Parent
            // is null is not compared and passes.
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// OnCopy Event Handler.
        /// </summary>
        public override void OnCopy()
        {
            // Kopiert die Strukturpunkte in die Zwischenablage
            // Wird vor dem Einfügen des Strukturpunktes im neuen
            // Projekt genutzt.
            List<NFNode> nodes = new List<NFNode>();
            // The nodes are collected as in OnCut, but no view is flagged as cut. Afterwards every
            // cut flag in the tree is cleared, so a pending cut is replaced by this copy.
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                if (node.IsLink)
                {
                    if (!nodes.Contains(node.LinkNode))
                    {
                        nodes.Add(node.LinkNode);
                    }
                }
                else if (!nodes.Contains(node.GetNode()))
                {
                    nodes.Add(node.GetNode());
                }
            }
            this.ProjectStructureViewModel.CopyNodesToClipboard(nodes, false, false);
            this.ProjectStructureViewModel.RemoveAllCutFlags(true);
        }

        /// <summary>
        /// Determines if the Copy command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanCopy()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // Unlike CanCut, a selected link refuses the copy and LogicalType is not checked. Any
            // selected node already flagged as cut also blocks copying.
            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }

            NFTreeNodeViewModel parent = nodes[0].Parent;
            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.IsClipboardCut)
                {
                    return false;
                }
                else if (node.IsLink)
                {
                    return false;
                }
                else if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// OnCopyAsLink Event Handler.
        /// </summary>
        public override void OnCopyAsLink()
        {
            // Legt einen Strukturpunkt im Zwischenspeicher ab.
            // Fügt dann NUR den Verweis auf den Strukturpunkt ein,
            // NICHT den Strukturpunkt selbst.
            List<NFNode> nodes = new List<NFNode>();
            // Unlike cut and copy, link views contribute GetNode, the master node, so the copied
            // link always refers to a master.
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                if (!nodes.Contains(node.GetNode()))
                {
                    nodes.Add(node.GetNode());
                }
            }
            // Link copies go to their own clipboard list, and the cut flags are cleared as in
            // OnCopy.
            this.ProjectStructureViewModel.CopyNodeLinksToClipboard(nodes);
            this.ProjectStructureViewModel.RemoveAllCutFlags(true);
        }

        /// <summary>
        /// Determines if the CopyAsLink command can be execute.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanCopyAsLink()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // A hyperlink node cannot be copied as a link. Apart from that, the checks match
            // CanCopy.
            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }

            NFTreeNodeViewModel parent = nodes[0].Parent;
            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.IsClipboardCut)
                {
                    return false;
                }
                else if (node.IsLink)
                {
                    return false;
                }
                else if (node.IsClipboardCut)
                {
                    return false;
                }
                else if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// OnCopyAttachmentToClipboard Event Handler.
        /// </summary>
        public override void OnCopyAttachmentToClipboard()
        {
            // The try/finally keeps the file watcher switch paired: it is turned off before
            // downloading into the temporary folder and back on in the finally block, even when a
            // download throws.
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.ProjectStructureViewModel.RepositoryService.EnableFileWatcher(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

                
                // find all document guids
                List<Guid> serverDocumentGuids = new List<Guid>();
                // Document Ids are gathered without duplicates from the selected structure nodes
                // and list items that report attachments.
                foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
                {
                    if (node.GetNode().HasAttachments)
                    {
                        if (node.GetNode() is NFStructureNode)
                        {
                            foreach (NFAttachment att in (node.GetNode() as NFStructureNode).Attachments)
                            {
                                if (!serverDocumentGuids.Contains(att.DocumentId))
                                {
                                    serverDocumentGuids.Add(att.DocumentId);
                                }
                            }
                        }
                        if (node.GetNode() is NFListItem)
                        {
                            foreach (NFAttachment att in (node.GetNode() as NFListItem).Attachments)
                            {
                                if (!serverDocumentGuids.Contains(att.DocumentId))
                                {
                                    serverDocumentGuids.Add(att.DocumentId);
                                }
                            }
                        }
                    }
                }

                // All documents are fetched in one call using this view's structure item, while
                // Exists and Download below use the active structure item from the service.
                if (serverDocumentGuids.Count > 0)
                {
                    // get all documents
                    IList<NFDocument> docs = this.ProjectStructureViewModel.RepositoryService.GetDocumentsById(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, serverDocumentGuids);
                    if (docs != null && docs.Count > 0)
                    {
                        List<String> fileNames = new List<string>();
                        // Files go to a fixed "_NfClipboard" folder under the temp directory,
                        // created if missing; repeated copies reuse the same folder.
                        String tempPath = ZetaLongPaths.ZlpPathHelper.Combine(ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath(), "_NfClipboard");

                        if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(tempPath))
                        {
                            ZetaLongPaths.ZlpIOHelper.CreateDirectory(tempPath);
                        }

                        foreach (NFDocument doc in docs)
                        {
                            // Only documents whose files exist for the active project are
                            // downloaded into the temporary folder.
                            if (this.ProjectStructureViewModel.DocumentService.Exists(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, doc))
                            {

                                if (this.ProjectStructureViewModel.DocumentService.Download(
                                    ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                    ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                    ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                    doc,
                                    tempPath,
                                    true,
                                    true,
                                    false,
                                    false))
                                {
                                    // The first file whose extension is not ".xfdf" names the
                                    // clipboard entry; a document with only such files adds
                                    // nothing.
                                    NFFile file = doc.Files.FirstOrDefault(f => f.Extension != ".xfdf");
                                    if (file != null)
                                    {
                                        String name = file.Name;
                                        // Only the part after the last backslash is kept. Example:
                                        // the name Folder\Letter with extension ".pdf" yields
                                        // Letter.pdf inside the clipboard folder.
                                        if (file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                        {
                                            name = file.Name.Substring(file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) + 1);
                                        }
                                        String filename = ZetaLongPaths.ZlpPathHelper.Combine(tempPath, name + file.Extension);
                                        // Only files found on disk after the download are listed,
                                        // and their attributes are set to Normal, which clears
                                        // read-only and similar flags.
                                        if (ZetaLongPaths.ZlpIOHelper.FileExists(filename))
                                        {
                                            ZetaLongPaths.ZlpIOHelper.SetFileAttributes(filename, ZetaLongPaths.Native.FileAttributes.Normal);
                                            fileNames.Add(filename);
                                        }
                                    }
                                }
                            }
                        }

                        // Nothing is put on the clipboard when no file was produced.
                        if (fileNames.Any())
                        {
                            this.ProjectStructureViewModel.CutCopyPasteManager.CopyFilenamesToClipboard(fileNames);
                        }
                    }
                }

            }
            finally
            {
                this.ProjectStructureViewModel.RepositoryService.EnableFileWatcher(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);
                Mouse.OverrideCursor = null;

            }
        }
                
        /// <summary>
        /// Determines if the CopyAttachmentToClipboard command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanCopyAttachmentToClipboard()
        {
            // Returns true as soon as one non-null selected node has attachments; editability is
            // not checked.
            foreach (var node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                if (node.GetNode().HasAttachments)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnInsertAsSibbling Event Handler.
        /// </summary>
        public override void OnInsertAsSibbling()
        {
            // A plain paste: every optional flag keeps its default. The sync copy, link and
            // hyperlink variants pass true in the first, second and fourth position.
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsSibblings();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsSibbling command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsSibbling()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // The clipboard must hold a list of structure nodes.
            if (!this.ProjectStructureViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
                return false;
            }

            // More than one selected node disables pasting unless a drag and drop is in progress.
            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // Every copied entry must be a structure node allowed as a child of this node's
            // parent, whether that parent is the project or a structure node, under the current
            // license. A null Parent, any other parent type or any other entry type refuses; an
            // empty copied list passes.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node is NFStructureNode)
                {
                    if (this.Parent != null)
                    {
                        if (this.Parent is NFProjectNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfProject(this.Parent.GetNode() as NFProject, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        else if (this.Parent is NFStructureNodeNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.Parent.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// OnInsertAsSibblingSyncCopy Event Handler.
        /// </summary>
        public override void OnInsertAsSibblingSyncCopy()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsSibblings(true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsSibblingSyncCopy command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsSibblingSyncCopy()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // Sync copies additionally need structure node data for this project on the clipboard,
            // no pending cut, and StructureNodesDataForProject to hold for this project's Id.
            if (!this.ProjectStructureViewModel.StructureNodesForProjectInClipboard())
            {
                return false;
            }

            // A list copied by cut cannot become sync copies or links; only a copy qualifies.
            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node is NFStructureNode)
                {
                    if (this.Parent != null)
                    {
                        if (this.Parent is NFProjectNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfProject(this.Parent.GetNode() as NFProject, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        else if (this.Parent is NFStructureNodeNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.Parent.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// OnInsertAsSibblingLink Event Handler.
        /// </summary>
        public override void OnInsertAsSibblingLink()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsSibblings(false, true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsSibblingLink command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsSibblingLink()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.StructureNodesForProjectInClipboard())
            {
                return false;
            }

            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // ist eine der Wurzeln ein Verweis ?
            foreach (NFTreeNodeViewModel vm in this.GetAncestors(this))
            {
                // No ancestor may be a link.
                if (vm.IsLink)
                {
                    return false;
                }

                // No ancestor may have links pointing to it in this project either; either case
                // refuses the paste of links.
                if (this.ProjectStructureViewModel.MyStructureItemViewModel.Project.GetLinksOfStructureNode(vm.GetNode() as NFStructureNode).Any())
                {
                    return false;
                }
            }
            
            // Each copied node must differ from this view's node and fit under the parent, by the
            // same rule as the plain sibling paste.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node.Equals(this.GetNode()))
                {
                    // Cannot insert node as link under itself
                    return false;
                }

                if (Node is NFStructureNode)
                {
                    if (this.Parent != null)
                    {
                        if (this.Parent is NFProjectNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfProject(this.Parent.GetNode() as NFProject, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        else if (this.Parent is NFStructureNodeNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.Parent.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// OnInsertAsSibblingHyperlink Event Handler.
        /// </summary>
        public override void OnInsertAsSibblingHyperlink()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsSibblings(false, false, false, true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsSibblingHyperlink command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsSibblingHyperlink()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // Hyperlinks read the separate list of copied node links, so the clipboard must hold
            // structure node links.
            if (!this.ProjectStructureViewModel.StructureNodeLinksInClipboard())
            {
                return false;
            }

            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // The entries here come from LastCopiedNodeLinkList, not from the list the other paste
            // checks use.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeLinkList)
            {
                if (Node.Equals(this.GetNode()))
                {
                    // Cannot insert node as hyperlink under itself
                    return false;
                }

                // A copied project is accepted as a hyperlink target; with the ESTA flag set, only
                // the current project is.
                if (Node is NFProject)
                {
                    if (NFIntegrationContext.ESTA && Node.Id != this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                    {
                        return false;
                    }
                    continue;
                }
                else if (Node is NFStructureNode)
                {
                    if (this.Parent != null)
                    {
                        // With the ESTA flag set, a copied structure node must belong to this
                        // project before its parent fit is checked.
                        if (NFIntegrationContext.ESTA && Node.MyProjectId != this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                        {
                            return false;
                        }
                        if (this.Parent is NFProjectNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfProject(this.Parent.GetNode() as NFProject, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        else if (this.Parent is NFStructureNodeNodeViewModel)
                        {
                            if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.Parent.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                            {
                                continue;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// OnInsertAsChild Event Handler.
        /// </summary>
        public override void OnInsertAsChild()
        {
            // The child paste variants pass the sync copy, link and hyperlink flags in the first,
            // second and third position.
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsChildren();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsChild command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsChild()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
                return false;
            }

            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // Each copied structure node must be allowed as a child of this node itself, not of
            // its parent as in the sibling checks.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node is NFStructureNode)
                {
                    if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// OnInsertAsChildSyncCopy Event Handler.
        /// </summary>
        public override void OnInsertAsChildSyncCopy()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsChildren(true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsChildSyncCopy command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsChildSyncCopy()
        {
            // Sync copy children also need this project's clipboard data, no pending cut and a
            // node that is not a hyperlink.
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.StructureNodesForProjectInClipboard())
            {
                return false;
            }

            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // Each copied entry must be a structure node allowed as a child of this node.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node is NFStructureNode)
                {
                    if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// OnInsertAsChildLink Event Handler.
        /// </summary>
        public override void OnInsertAsChildLink()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsChildren(false, true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsChildLink command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsChildLink()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.StructureNodesForProjectInClipboard())
            {
                return false;
            }

            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
            {
                return false;
            }

            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // A link view cannot receive child links, and neither can a node below a linked
            // ancestor.
            if (this.IsLink)
            {
                return false;
            }

            // ist ein Vorfahre ein Verweis ?
            foreach (NFTreeNodeViewModel vm in this.GetAncestors(this)) 
            {
                if (vm.IsLink)
                {
                    return false;
                }
            }
            
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (Node.Equals(this.GetNode()))
                {
                    // Cannot insert node as link under itself
                    return false;
                }

                if (Node is NFStructureNode)
                {
                    if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// OnInsertAsChildHyperlink Event Handler.
        /// </summary>
        public override void OnInsertAsChildHyperlink()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.AddNodesFromClipboardAsChildren(false, false, true);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InsertAsChildHyperlink command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInsertAsChildHyperlink()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.StructureNodeLinksInClipboard())
            {
                return false;
            }

            if (this.ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
            {
                return false;
            }

            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            if (!this.ProjectStructureViewModel.DragDropIsActive && this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            if (this.IsClipboardCut)
            {
                return false;
            }

            // As for sibling hyperlinks, entries come from the copied node link list; a copied
            // project needs no parent check.
            foreach (var Node in this.ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeLinkList)
            {
                if (Node.Equals(this.GetNode()))
                {
                    // Cannot insert node as hyperlink under itself
                    return false;
                }

                if (Node is NFProject)
                {
                    if (NFIntegrationContext.ESTA && Node.Id != this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                    {
                        return false;
                    }
                    continue;
                }
                else if (Node is NFStructureNode)
                {
                    // With ESTA set, a copied structure node must belong to this project; it must
                    // then be allowed as a child of this node.
                    if (NFIntegrationContext.ESTA && Node.MyProjectId != this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                    {
                        return false;
                    }

                    if ((Node as NFStructureNode).CanBeChildOfStructureNode(this.GetNode() as NFStructureNode, this.ProjectStructureViewModel.InfrastructureClientService.License))
                    {
                        continue;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// OnRename Event Handler.
        /// </summary>
        public override void OnRename()
        {
            // Toggles edit mode on the selected view model, which may be another instance than
            // this one; CanRename limits the selection to one node.
            this.ProjectStructureViewModel.SelectedNodeViewModel.IsInEditMode = !this.ProjectStructureViewModel.SelectedNodeViewModel.IsInEditMode;
        }

        /// <summary>
        /// Determines if the Rename command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanRename()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnEnable Event Handler.
        /// </summary>
        public override void OnEnable()
        {
        }

        /// <summary>
        /// Determines if the Enable command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanEnable()
        {
            // Enable and Disable share one condition: an editable project item and a node of
            // LogicalType 53.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && this.GetNode().LogicalType == 53;
        }

        /// <summary>
        /// OnDisable Event Handler.
        /// </summary>
        public override void OnDisable()
        {
        }

        /// <summary>
        /// Determines if the Disable command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanDisable()
        {
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && this.GetNode().LogicalType == 53;
        }

        /// <summary>
        /// OnNewNode Event Handler.
        /// </summary>
        public override void OnNewNode()
        {
            // The new-node dialog reads these controller settings; NewNodeAsSubNode false and the
            // sibling title set it up for siblings.
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewNode_Neue_Strukturpunkte__Geschwister_;
            // Relation column inheritance is offered only when the parent has more than one
            // relation column. Example: a parent with only one column offers none.
            if (this.Parent is NFProjectNodeViewModel)
            {
                this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = ((NFProject)(this.Parent.GetNode())).RelationColumns.Count > 1;
            }
            else if (this.Parent is NFStructureNodeNodeViewModel)
            {
                this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = ((NFStructureNode)(this.Parent.GetNode())).RelationColumns.Count > 1;
            }
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = true;

            // Create a new structure node by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            // The controller flag is read straight after navigation; when it is false, the tree
            // stays unchanged.
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            // SaveList collects existing siblings whose sort index is at or after the insertion
            // point. They are saved once, after all new nodes have been added.
            List<NFStructureNode> SaveList = new List<NFStructureNode>();

            Mouse.OverrideCursor = Cursors.Wait;
            this.ProjectStructureViewModel.UnselectAll();

            NFTreeNodeViewModel LastNode = null;
            Mouse.OverrideCursor = Cursors.Wait;
            // NewNodeCount nodes are created, each with the title and category entered in the
            // dialog.
            for (int Index = 0; Index < this.ProjectStructureViewModel.ProjectController.NewNodeCount; Index++)
            {
                // The project manager creates the node relative to this node. The first flag is
                // true here and false in OnNewSubNode, and that is the only argument that differs
                // between the two calls.
                NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(this.GetNode(), this.ProjectStructureViewModel.ProjectController.NewNodeCategory, true, false, false);
                node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
                // With the AutoDateTimeForStructureNodes setting off, the node gets no date; with
                // it on, the date given at creation stays.
                if (!this.ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
                {
                    node.ReferencedOn = null;
                }
                // Inheritance clones each of the parent's relation columns; without it the node
                // gets a single default column titled "Standard".
                if (this.ProjectStructureViewModel.ProjectController.NewNodeInheritsRelationColumns)
                {
                    if (this.Parent.GetNode().DomainObjectType == (int)NFDomainObjectType.Project)
                    {
                        foreach (var rc in ((NFProject)(this.Parent.GetNode())).RelationColumns)
                        {
                            node.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                        }
                    }
                    else
                    {
                        foreach (var rc in ((NFStructureNode)(this.Parent.GetNode())).RelationColumns)
                        {
                            node.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                        }
                    }
                }
                else
                {
                    // The single default column is created for this project with the Default
                    // column type.
                    NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
                    rowColumn.Title = "Standard";
                    rowColumn.Category = "RelationColumn_Standard";
                    node.AddRelationColumn(rowColumn);
                }

                // Each new node asks for the slot right after this node. Example: this node at
                // SortIndex 3 gives 4 to every new node, so AddChildNode inserts each one at view
                // index 3, and siblings at 4 or later go into SaveList.
                node.SortIndex = this.GetNode().SortIndex + 1;
                // Siblings are matched through GetNode, so link siblings contribute their master
                // node rather than the link entry.
                foreach (NFTreeNodeViewModel vm in this.Parent.Children)
                {
                    if (vm.GetNode().SortIndex >= node.SortIndex && !SaveList.Contains(vm.GetNode() as NFStructureNode))
                    {
                        SaveList.Add(vm.GetNode() as NFStructureNode);
                    }
                }
                // Added through the parent with Save, ChangeSortIndex and IsNewNode true, so each
                // new node is persisted at once and the parent's linked views reload.
                LastNode = this.Parent.AddChildNode(node, false, false, true, null, true, true, false);
                // Each node gets its own undo create entry under the parent node.
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.Parent.GetNode());
            }

            if (SaveList.Count > 0)
            {
                // The shifted siblings are saved in one batch after the loop.
                this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, SaveList, true, true);
            }
            if (LastNode != null)
            {
                // The last created node is selected; UnselectAll earlier cleared the previous
                // selection.
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewNode command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewNode()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && 
                this.ProjectStructureViewModel.InfrastructureClientService.LicenseManager)
            {
                // The parent's LogicalType must be 0, 11 or 1 and the project's LogicalType 0 or
                // 1, together with editability and the LicenseManager flag.
                if ((this.Parent.GetNode().LogicalType == 0) ||
                    (this.Parent.GetNode().LogicalType == 11) ||
                    (this.Parent.GetNode().LogicalType == 0) ||
                    (this.Parent.GetNode().LogicalType == 1))
                {
                    if ((this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 0) ||
                        (this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// OnNewSubNode Event Handler.
        /// </summary>
        public override void OnNewSubNode()
        {
            // For a link view, the sub node is created through the master's view model. Afterwards
            // the link is expanded if its first child is still the dummy, and that first child is
            // selected.
            if (this.IsLink)
            {
                this.ProjectStructureViewModel.FindTreeNode(this.GetNode()).OnNewSubNode();
                this.ProjectStructureViewModel.UnselectAll();
                if (this.Children.First().IsDummy)
                {
                    this.IsExpanded = true;
                }
                this.Children.First().IsSelected = true;
                return;
            }

            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNode_Neue_Unter_Strukturpunkte__Kinder_;
            // Inheritance is offered when this node has more than one relation column.
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = this.StructureNode.RelationColumns.Count > 1;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = true;

            // Create a new structure node by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;
            this.ProjectStructureViewModel.UnselectAll();

            NFTreeNodeViewModel LastNode = null;
            Mouse.OverrideCursor = Cursors.Wait;
            // As in OnNewNode, NewNodeCount nodes are created with the dialog's title and
            // category.
            for (int Index = 0; Index < this.ProjectStructureViewModel.ProjectController.NewNodeCount; Index++)
            {
                // The false flag marks a sub node, in contrast to the sibling call in OnNewNode.
                var node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(this.GetNode(), this.ProjectStructureViewModel.ProjectController.NewNodeCategory, false, false, false);
                node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
                if (!this.ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForStructureNodes", true))
                {
                    node.ReferencedOn = null;
                }
                // Inherited columns are cloned from this node's own relation columns, not from a
                // parent's.
                if (this.ProjectStructureViewModel.ProjectController.NewNodeInheritsRelationColumns)
                {
                    foreach (var rc in this._Node.RelationColumns)
                    {
                        node.AddRelationColumn(rc.CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                }
                else
                {
                    NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
                    rowColumn.Title = "Standard";
                    rowColumn.Category = "RelationColumn_Standard";
                    node.AddRelationColumn(rowColumn);
                }

                // Added under this node with Save and IsNewNode true. AddChildNode moves a sort
                // index that is 0 or lies past the end to the end.
                LastNode = this.AddChildNode(node, false, false, true, null, true, true, false);
                // The undo entry names this node as parent.
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
            }

            // The backing field is reset without going through the setter, then the property is
            // set to true, so the setter sees a change from false.
            if (this.IsExpanded && this.Children.Count > 0)
            {
                this._IsExpanded = false;
                this.IsExpanded = true;
            }
            if (LastNode != null)
            {
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNode command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNode()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (GetNode().IsHyperlink)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            // Sub nodes need a node of LogicalType 0 in a project of LogicalType 0 or 1, plus
            // editability and the LicenseManager flag.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseManager &&
                   this.GetNode().LogicalType == 0 &&
                   ((this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 0) ||
                   (this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1));
        }

        /// <summary>
        /// OnNewEmptyListItem Event Handler.
        /// </summary>
        public override void OnNewEmptyListItem()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The item is created for this project and added to the node itself rather than to a
            // relation column.
            NFListItem item = NFListItem.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id);
            item.Title = Strings.NFStructureNodeNodeViewModel_OnNewEmptyListItem_Neuer_Kommentar;
            CommentCounter++;
            if (!this.ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForCommentItems", true))
            {
                item.ReferencedOn = null;
            }
            item.Category = "ListItem_Standard";
            // AddListItem returns the item's position, which becomes its SortIndex.
            item.SortIndex = this._Node.AddListItem(item);

            // After adding a list item, add an empty annotation to make the
            // annotation relevant.
            NFAnnotation comment = NFAnnotation.GetInstance(MyStructureItemViewModel.Project.Id);
            comment.ReadOnly = false;
            item.AddAnnotation(comment);

            // Saving the whole structure node persists the new item and its annotation;
            // NFListItemCreatedEvent is published only on success.
            if (this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(
                this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                this._Node, true, null, true, false) == NFSaveResult.Success)
            {
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFListItemCreatedEvent>().Publish(item);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewEmptyListItem command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewEmptyListItem()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (this.GetNode().IsHyperlink)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            // Same conditions as CanNewSubNode, after the cut, hyperlink and single-selection
            // checks.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseManager &&
                   this.GetNode().LogicalType == 0 &&
                   ((this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 0) ||
                   (this.ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1));

        }

        /// <summary>
        /// OnNewDocumentListItem Event Handler.
        /// </summary>
        public override void OnNewDocumentListItem()
        {
            try
            {
                // The start folder is the last used folder from the AddDocumentPath setting,
                // falling back to the user's documents folder when it is missing on disk.
                String addDocumentPath = this.ProjectStructureViewModel.SystemService.GetStringSetting("AddDocumentPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(addDocumentPath))
                {
                    addDocumentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog
                {
                    Title = Strings.NFStructureNodeNodeViewModel_OnNewDocumentListItem_Dateien_wählen__Mehrfachauswahl_möglich_,
                    Multiselect = true,
                    InitialDirectory = addDocumentPath,
                    RestoreDirectory = true,
                };
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The folder of the first picked file is stored as the new AddDocumentPath.
                    this.ProjectStructureViewModel.SystemService.SaveSetting("AddDocumentPath", new ZetaLongPaths.ZlpFileInfo(ofd.FileNames[0]).DirectoryName);

                    List<NFExtendedAttachmentInfo> uploadInfoList = new List<NFExtendedAttachmentInfo>();
                    foreach (String filename in ofd.FileNames)
                    {
                        var file = new ZetaLongPaths.ZlpFileInfo(filename);
                        file.Refresh();
                        DateTime? referenceDate = null;
                        // With AutoDateTimeForDocuments off there is no reference date. Otherwise
                        // "Now" or an unknown value gives the current time, and "LastAccess", the
                        // default, gives the file's last write time.
                        if (this.ProjectStructureViewModel.SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                        {
                            switch (this.ProjectStructureViewModel.SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                            {
                                case "Now":
                                    referenceDate = DateTime.Now;
                                    break;
                                case "LastAccess":
                                    referenceDate = file.LastWriteTime;
                                    break;
                                default:
                                    referenceDate = DateTime.Now;
                                    break;
                            }
                        }
                        // Each file becomes upload info with this view as tree parent, using the
                        // active structure item's engine but this view's repository and project.
                        NFExtendedAttachmentInfo info = new NFExtendedAttachmentInfo
                        {
                            EnginePostfix = this.ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                            RepositoryGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                            ProjectGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
                            SourceUri = file.FullName,
                            SourceType = file.Extension,
                            Title = file.Name,
                            ReferenceDate = referenceDate,
                            ParentTreeNodes = new List<NFTreeNodeViewModel> { this },
                        };

                        INFAttachmentController attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
                        // Files failing the controller's prerequisite check are left out; without
                        // a controller, no file is queued.
                        if ((attachmentController != null) && attachmentController.CheckUploadPrerequisits(file, info))
                        {
                            uploadInfoList.Add(info);
                        }
                    }
                    if (uploadInfoList.Any())
                    {
                        // All accepted files go out in one NFMultipleAttachSilentEvent.
                        this.ProjectStructureViewModel.EventAggregator.GetEvent<NFMultipleAttachSilentEvent>().Publish(uploadInfoList);
                    }
                }
                return;
            }
            catch
            {
                throw;
            }
            finally
            {
                // The cursor is reset on every exit, including exceptions.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Determines if the NewDocumentListItem command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewDocumentListItem()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (GetNode().IsHyperlink)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            // Allowed for LogicalType 0, 10, 11 or 12, except under the EIP or E2A flags.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   ((this.GetNode().LogicalType == 0) ||
                    (this.GetNode().LogicalType == 11) ||
                    (this.GetNode().LogicalType == 10) ||
                    (this.GetNode().LogicalType == 12));
        }

        /// <summary>
        /// OnUpdateFilePagination Event Handler.
        /// </summary>
        public override void OnUpdateFilePagination()
        {
            // Clears the viewer, sets a determinate progress at 0 with a status text and marks a
            // background operation as running before the worker starts. CanUpdateFilePagination
            // and CanGotoFileSheet refuse while that flag is set.
            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFClearViewerEvent>().Publish(null);

            this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
            this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationProgress = 0;
            this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationText = Strings.NFStructureNodeNodeViewModel_OnUpdateFilePagination_Paginierung_der_Akte_läuft___;
            this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationIsRunning = true;

            this.ProjectStructureViewModel.UpdateFilePaginationWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Determines if the UpdateFilePagination command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanUpdateFilePagination()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            // Only nodes of LogicalType 11, the value OnNewSubNodeEFile assigns, and only while no
            // background operation is running.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   !this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationIsRunning &&
                   this.GetNode().LogicalType == 11;
        }

        /// <summary>
        /// OnGotoFileSheet Event Handler.
        /// </summary>
        public override void OnGotoFileSheet()
        {
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFViewFileSheetView", UriKind.Relative));
        }

        /// <summary>
        /// Determines if the GotoFileSheet command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanGotoFileSheet()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            // Needs LogicalType 11 and no running background operation; editability is not checked
            // here.
            return !this.ProjectStructureViewModel.InfrastructureClientService.BackgroundOperationIsRunning && this.GetNode().LogicalType == 11;
        }

        /// <summary>
        /// OnViewDocument Event Handler.
        /// </summary>
        public override void OnViewDocument()
        {
            // The repository Id is stamped on the node before publishing, so the viewer knows
            // where to read it.
            this.GetNode().MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(this.GetNode());
        }

        /// <summary>
        /// Determines if the ViewDocument command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanViewDocument()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            // LicenseManager6 and reader mode by license each disable the internal viewer command.
            if (this.ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.InfrastructureClientService.ReaderModeByLicense)
            {
                return false;
            }

            // The node needs a category, attachments and must not be a hyperlink.
            if ((this.ProjectStructureViewModel.MyStructureItemViewModel != null) &&
                (this.Category != null) &&
                (this.GetNode().HasAttachments) &&
                (!this.GetNode().IsHyperlink))
            {
                if (this.Category.CategoryName.StartsWith("$FILE:"))
                {
                    // The extension after the prefix is lower-cased before the viewer check.
                    // Example: "$FILE:.PDF" checks ".pdf".
                    string ext = this.Category.CategoryName.Substring("$FILE:".Length).ToLower();

                    if (this.ProjectStructureViewModel.InfrastructureClientService.ValidInternalViewerFileType(ext))
                    {
                        return true;
                    }
                }
                else if (this.Category.CategoryName.Equals("_ListItem_EFileAttachment") || this.Category.CategoryName.Equals("_StructureNode_EFileAttachment") || this.Category.CategoryName.Equals("JurisOffline") || this.Category.CategoryName.Equals("JurisOffline"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnOpenDocument Event Handler.
        /// </summary>
        public override void OnOpenDocument()
        {
            // Acts on the selected view model, not necessarily this one. Hyperlinks are executed
            // through NFExecuteHyperlinkNodeEvent and the method returns.
            if (this.ProjectStructureViewModel.SelectedNodeViewModel.Node.IsHyperlink)
            {
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFExecuteHyperlinkNodeEvent>().Publish(this.ProjectStructureViewModel.SelectedNodeViewModel.Node);
                return;
            }

            // A non-hyperlink structure node gets its repository Id stamped and is published for
            // opening; other node types are ignored.
            NFStructureNode node = this.ProjectStructureViewModel.SelectedNodeViewModel.Node as NFStructureNode;
            if (node != null)
            {
                node.MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(node);
            }
        }

        /// <summary>
        /// Determines if the OpenDocument command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanOpenDocument()
        {
            if ((this.ProjectStructureViewModel.MyStructureItemViewModel != null) &&
                (this.ProjectStructureViewModel.SelectedNodeViewModel != null))
            {
                // Links qualify even without attachments.
                if ((this.ProjectStructureViewModel.SelectedNodeViewModel.Node.HasAttachments) ||
                    (this.ProjectStructureViewModel.SelectedNodeViewModel.Node.IsHyperlink) ||
                    (this.ProjectStructureViewModel.SelectedNodeViewModel.IsLink))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnManageDocument Event Handler.
        /// </summary>
        public override void OnManageDocument()
        {
            NFStructureNode node = this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode;
            // Only the first attachment's document is shown, and only when its document Id is not
            // Guid.Empty.
            if (node != null && node.Attachments.Count > 0 && node.Attachments[0].DocumentId != Guid.Empty)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Publish(node.Attachments[0].DocumentId);
            }
        }

        /// <summary>
        /// Determines if the ManageDocument command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanManageDocument()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            // The NFDocumentModule must be loaded and marked visible.
            if (this.ProjectStructureViewModel.InfrastructureClientService.LoadedModulesAndVisibility.ContainsKey("NFDocumentModule") &&
                this.ProjectStructureViewModel.InfrastructureClientService.LoadedModulesAndVisibility["NFDocumentModule"])
            {
                if ((this.ProjectStructureViewModel.MyStructureItemViewModel != null) &&
                    (this.ProjectStructureViewModel.SelectedNodeViewModel != null) &&
                    (this.ProjectStructureViewModel.SelectedNodeViewModel.Node.HasAttachments) &&
                    (this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode() is NFStructureNode))
                {
                    NFStructureNode node = this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode;
                    // The remaining checks mirror OnManageDocument, so the command is enabled only
                    // when the handler will act.
                    if (node.Attachments.Count > 0 && node.Attachments[0].DocumentId != Guid.Empty)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// OnAttachDocument Event Handler.
        /// </summary>
        public override void OnAttachDocument()
        {
            // Replacing an existing attachment needs confirmation; Cancel ends the command before
            // the file dialog opens.
            if (this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().HasAttachments)
            {
                if (this.ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFStructureNodeNodeViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_, Strings.NFStructureNodeNodeViewModel_OnAttachDocument_Sicherheitsabfrage, Elvobex.Common.NFMessageBoxButton.OKCancel, Elvobex.Common.NFMessageBoxImage.Question, Elvobex.Common.NFMessageBoxResult.Ok) == Elvobex.Common.NFMessageBoxResult.Cancel)
                {
                    return;
                }
            }

            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog
                {
                    Title = Strings.NFStructureNodeNodeViewModel_OnAttachDocument_Datei_wählen,
                    Multiselect = false
                };

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The old attachments are deleted and the node saved inside one undo group
                    // before the new file is attached.
                    if (this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().HasAttachments)
                    {
                        this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);
                        List<Guid> DocumentGuids = new List<Guid>();
                        this.DeleteAttachment(this.ProjectStructureViewModel.SelectedNodeViewModel, DocumentGuids);
                        this.ProjectStructureViewModel.SelectedNodeViewModel.Save();
                        this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);
                    }

                    var file = new ZetaLongPaths.ZlpFileInfo(ofd.FileName);
                    file.Refresh();

                    // AttachToNode and AttachAsStructureNode direct the upload to the selected
                    // node, with its parent as tree parent. The file's last write time is the
                    // reference date here, without the date settings OnNewDocumentListItem reads.
                    NFExtendedAttachmentInfo info = new NFExtendedAttachmentInfo
                    {
                        EnginePostfix = this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                        ProjectGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
                        AttachToNode = this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode(),
                        SourceUri = file.FullName,
                        SourceType = file.Extension,
                        Title = file.Name,
                        ReferenceDate = file.LastWriteTime,
                        ParentTreeNodes = new List<NFTreeNodeViewModel> { this.ProjectStructureViewModel.SelectedNodeViewModel.Parent },
                        AttachAsStructureNode = true,
                    };

                    INFAttachmentController attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();
                    // The upload starts only if the controller exists and the prerequisite check
                    // passes; otherwise the old attachments stay deleted.
                    if ((attachmentController != null) && attachmentController.CheckUploadPrerequisits(file, info))
                    {
                        this.ProjectStructureViewModel.EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(info);
                    }

                }
                return;
            }
            catch
            {
                throw;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Determines if the AttachDocument command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanAttachDocument()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            if (this.IsClipboardCut)
            {
                return false;
            }
            if (GetNode().IsHyperlink)
            {
                return false;
            }
            // The selected node must be an editable structure node outside any sync group and not
            // a link.
            if ((this.ProjectStructureViewModel.MyStructureItemViewModel != null) && 
                (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable) &&
                (this.ProjectStructureViewModel.SelectedNodeViewModel != null) &&
                (this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode() is NFStructureNode) &&
                 this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().SyncGroup == Guid.Empty &&
                !this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().IsLink)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// OnDeleteAttachment Event Handler.
        /// </summary>
        public override void OnDeleteAttachment()
        {
            String Caption = "";

            // The question names the node's title for one selection and the count for several,
            // formatted with the invariant culture.
            if (this.ProjectStructureViewModel.SelectedNodes.Count == 1)
            {
                Caption = String.Format(Strings.NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externe_Anbindung_des_Strukturpunkts___0___wirklich_entfernen_, this.ProjectStructureViewModel.SelectedNodes[0].GetNode().Title);
            }
            else
            {
                Caption = String.Format(Strings.NFStructureNodeNodeViewModel_OnDeleteAttachment_Möchten_Sie_die_externen_Anbindungen_der__0__ausgewählten_Strukturpunkte_wirklich_entfernen_, this.ProjectStructureViewModel.SelectedNodes.Count.ToString(CultureInfo.InvariantCulture));
            }

            if (this.ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Caption, Strings.NFStructureNodeNodeViewModel_OnAttachDocument_Sicherheitsabfrage, Elvobex.Common.NFMessageBoxButton.OKCancel, Elvobex.Common.NFMessageBoxImage.Warning, Elvobex.Common.NFMessageBoxResult.Ok) == Elvobex.Common.NFMessageBoxResult.Ok)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // All deletions, including those on sync copies, go into one undo group.
                this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);
                List<Guid> refreshAttachmentsDocumentGuids = new List<Guid>();
                List<Guid> syncGroups = new List<Guid>();

                foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
                {

                    // Each selected node loses all its attachments. The document Ids collect in
                    // one list, so attachment views refresh once at the end.
                    NFStructureNode structureNode = this.DeleteAttachment(node, refreshAttachmentsDocumentGuids) as NFStructureNode;

                    // Handle synchronized copies, delete also all attachments of synchronized copies.
                    if (structureNode != null && structureNode.SyncGroup != Guid.Empty && !syncGroups.Contains(structureNode.SyncGroup))
                    {
                        // Each sync group is handled once. Its first selected member triggers
                        // deletion on every group member found in the tree; members that are also
                        // selected are skipped here and handled by the outer loop.
                        syncGroups.Add(structureNode.SyncGroup);

                        foreach (Guid MemberGuid in this.ProjectStructureViewModel.ProjectController.GetSyncGroupMembers(this.ProjectStructureViewModel.MyStructureItemViewModel, structureNode.SyncGroup))
                        {
                            // No need to iterate through members which are selected but are not deleted yet
                            if (this.ProjectStructureViewModel.SelectedNodes.FirstOrDefault(n => n.GetNode().Id == MemberGuid) == null)
                            {
                                NFTreeNodeViewModel nodeViewModel = this.ProjectStructureViewModel.FindTreeNode(MemberGuid, true, false);
                                if (nodeViewModel != null)
                                {
                                    this.DeleteAttachment(nodeViewModel, refreshAttachmentsDocumentGuids);
                                }
                            }
                        }
                    }

                    // Only selected nodes are saved here; Save itself refreshes and saves their
                    // loaded sync copies.
                    node.Save();

                }

                this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                // The attachment refresh event is sent only when some document Id was collected.
                if (refreshAttachmentsDocumentGuids.Any())
                {
                    this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(refreshAttachmentsDocumentGuids.ToArray());
                }
                // The relation view, the list items and the text editor are refreshed for the
                // selected node.
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode);
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFReloadCurrentListItemsEvent>().Publish(null);
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRefreshTextEditorViewEvent>().Publish(null);

                Mouse.OverrideCursor = null;
            }

        }

        /// <summary>
        /// Determines if the DeleteAttachment command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanDeleteAttachment()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            if ((this.ProjectStructureViewModel.MyStructureItemViewModel != null) && 
                (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable) && 
                (this.ProjectStructureViewModel.SelectedNodeViewModel != null) && 
                (this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().HasAttachments))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// OnDelete event handler.
        /// </summary>
        public override void OnDelete()
        {
            // RemoveChildIsOkay is raised for the whole delete and lowered at the end.
            this.ProjectStructureViewModel.RemoveChildIsOkay = true;
            NFStructureNode structNode = null;
            // A link view deletes its link entry, any other view its own node.
            if (this.IsLink)
            {
                structNode = this.LinkNode as NFStructureNode;
            }
            else
            {
                structNode = this.GetNode() as NFStructureNode;
            }

            if (structNode != null)
            {
                NFStructureNode structNodeParent = null;
                List<NFAttachment> delayedDeleteList = new List<NFAttachment>();
                // In the E2A context, attachments of the whole subtree are read before the delete,
                // because they cannot be read afterwards. Valvaria online attachments are reported at
                // the end.
                if (NFIntegrationContext.E2A)
                {
                    delayedDeleteList = this.ProjectStructureViewModel.RepositoryService.GetAttachmentsForStructureNodeRecursive(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, structNode.Id).ToList();
                }

                // For a master, the project manager's instance of the node is looked up before
                // deletion. That instance goes into the undo entry, while a link records its link
                // entry.
                if (!this.IsLink)
                {
                    structNodeParent = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.FindStructureNodeById(structNode.Id);
                }

                
                // Everything below runs only when the project manager reports the node as deleted.
                if (this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.DeleteStructureNode(structNode.Id).Result == MELTETIX.Common.Infrastructure.DeleteResultType.Deleted)
                {
                    // The node is detached from its parent node, or from the project's root nodes
                    // when it is a root, before the undo entry is written with that former parent.
                    if (structNode.StructureNodeParent != null)
                    {
                        NFStructureNode parent = structNode.StructureNodeParent;
                        structNode.StructureNodeParent.RemoveChild(structNode);

                        if (!this.IsLink)
                        {
                            this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.ProjectStructureViewModel.MyStructureItemViewModel, structNodeParent, parent);
                        }
                        else
                        {
                            this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.ProjectStructureViewModel.MyStructureItemViewModel, structNode, parent);
                        }
                    }
                    else if (structNode.Project != null)
                    {
                        NFProject project = structNode.Project;
                        structNode.Project.RemoveRootNode(structNode);

                        if (!this.IsLink)
                        {
                            this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.ProjectStructureViewModel.MyStructureItemViewModel, structNodeParent, project);
                        }
                        else
                        {
                            this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.ProjectStructureViewModel.MyStructureItemViewModel, structNode, project);
                        }
                    }

                    this.GetLoadedLinkDescendants();

                    try { this.Parent.Children.Remove(this); }
                    catch { }

                    this.ProjectStructureViewModel.UnselectAll();
                    // Removes every remaining view of the node from the tree. Each round finds one
                    // view by Id, takes it out of the registry and its parent, then searches again
                    // until none is left or a found view has no parent.
                    NFTreeNodeViewModel viewModel = this.ProjectStructureViewModel.FindTreeNode(structNode.Id, true, false);
                    while (viewModel != null)
                    {
                        if (viewModel.Parent == null)
                        {
                            break;
                        }
                        // The view is removed from the registry under the node's own Id, or for a
                        // link under its master's Id.
                        if (this.ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(structNode.Id))
                        {
                            this.ProjectStructureViewModel.StructureNodeViewModels[structNode.Id].Remove(viewModel);
                        }
                        else if (structNode.IsLink && this.ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(structNode.LinkedToId))
                        {
                            this.ProjectStructureViewModel.StructureNodeViewModels[structNode.LinkedToId].Remove(viewModel);
                        }

                        viewModel.Parent.Children.Remove(viewModel);

                        viewModel = this.ProjectStructureViewModel.FindTreeNode(structNode.Id, true, false);
                    }

                    // Linked views of the former parent reload so that links show the removal.
                    this.ProjectStructureViewModel.ReloadLinkedNodes(this.Parent);

                    // For a master, the whole registry entry is removed.
                    if (!structNode.IsLink)
                    {
                        this.ProjectStructureViewModel.StructureNodeViewModels.Remove(this.GetNode().Id);
                    }

                    // The current annotation is dropped, since it may belong to the deleted node.
                    this.ProjectStructureViewModel.InfrastructureClientService.CurrentAnnotation = null;

                    // The document Ids of the deleted node's own attachments drive one attachment
                    // refresh event.
                    List<Guid> documentGuids = new List<Guid>();
                    foreach (var att in structNode.Attachments)
                    {
                        documentGuids.Add(att.DocumentId);
                    }
                    if (documentGuids.Count > 0)
                    {
                        this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(documentGuids.ToArray());
                    }

                    this.Parent.Children.UpdateCollection();


                    if (NFIntegrationContext.E2A)
                    {
                        // Only attachments of type E2a from the list read earlier are announced,
                        // by their Uri.
                        foreach (NFAttachment att in delayedDeleteList.Where(att => att.AttachmentType == (int)NFAttachmentType.E2a))
                        {
                            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFDeleteValvariaAttachmentEvent>().Publish(att.Uri);
                        }
                    }
                }
                // ChildrenModified on the parent is set whether or not the delete succeeded.
                this.Parent.ChildrenModified = true;
            }

            this.ProjectStructureViewModel.RemoveChildIsOkay = false;
        }

        /// <summary>
        /// Determines if the Delete command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanDelete()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (this.ProjectStructureViewModel.SelectedNodes.Count == 0)
            {
                return false;
            }

            // Do not allow to delete system nodes
            if (this.GetNode().LogicalType == 22 ||
                this.GetNode().LogicalType == 24 ||
                this.GetNode().LogicalType == 26)
            {
                return false;
            }

            // Only allow delete when all selected nodes are on the same tree node level
            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }
            // All selected nodes must share the first selected node's parent; a null Parent
            // passes.
            NFTreeNodeViewModel parent = nodes[0].Parent;
            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// OnAddRelationColumn Event Handler.
        /// </summary>
        public override void OnAddRelationColumn()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The first column of a node gets the Default type and the title "Standard". Later
            // columns get the Standard type and a numbered title. Example: with 2 columns, the new
            // title carries 3.
            NFRelationColumn NewRelationColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, this._Node.RelationColumns.Count == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
            if (this._Node.RelationColumns.Count == 0)
            {
                NewRelationColumn.Title = "Standard";
            }
            else
            {
                NewRelationColumn.Title = String.Format(Strings.NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_, this._Node.RelationColumns.Count + 1);
            }
            NewRelationColumn.Category = "RelationColumn_Standard";
            this._Node.AddRelationColumn(NewRelationColumn);

            // The undo record and the two events follow only a successful save; otherwise the
            // column stays in memory.
            if (this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._Node, true, null, true, true) == NFSaveResult.Success)
            {
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.MyStructureItemViewModel, NewRelationColumn, this.StructureNode);
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Publish(NewRelationColumn);
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(this);
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the AddRelationColumn command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanAddRelationColumn()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnInheriteRelationColumns Event Handler.
        /// </summary>
        public override void OnInheritRelationColumns()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.ProjectStructureViewModel.MyStructureItemViewModel);

            // The ancestors are read once from this node and applied to every selected node;
            // CanInheritRelationColumns requires a common parent, so they share these ancestors.
            List<NFTreeNodeViewModel> ancestors = this.GetAncestors(this).ToList();
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                // Erst von den Vorfahren erben, dann kontrollieren, ob sich etwas vom Original unterscheidet.
                foreach (NFTreeNodeViewModel vmAncestor in ancestors)
                {
                    // For each selected node, the first ancestor in GetAncestors order with at
                    // least as many columns as the node is used, then the loop breaks. Ancestors
                    // with fewer columns are passed over.
                    NFStructureNodeNodeViewModel structureNodeAncestor = vmAncestor as NFStructureNodeNodeViewModel;
                    if (structureNodeAncestor != null)
                    {
                        if (structureNodeAncestor.StructureNode.RelationColumns.Count >= (node.GetNode() as NFStructureNode).RelationColumns.Count)
                        {
                            // A node without columns first gets a default "Standard" column.
                            if ((node.GetNode() as NFStructureNode).RelationColumns.Count == 0)
                            {
                                NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
                                rowColumn.Title = "Standard";
                                rowColumn.Category = "RelationColumn_Standard";
                                (node.GetNode() as NFStructureNode).AddRelationColumn(rowColumn);
                            }

                            Boolean Changed = false;
                            ObservableCollection<NFRelationColumn> ancestorRelationColumnCollection = (structureNodeAncestor.GetNode() as NFStructureNode).RelationColumns;
                            ObservableCollection<NFRelationColumn> nodeRelationColumnCollection = (node.GetNode() as NFStructureNode).RelationColumns;

                            // Columns are matched by title, ignoring case. Existing ones take the
                            // ancestor's category and SortIndex; missing ones are cloned and
                            // recorded as undoable creates.
                            Int32 NodeRelationColumnSortIndex = ancestorRelationColumnCollection.Max(n => n.SortIndex);
                            foreach (NFRelationColumn AncestorRelationColumn in ancestorRelationColumnCollection)
                            {
                                NFRelationColumn nodeRelationColumn = nodeRelationColumnCollection.FirstOrDefault(n => n.Title.Equals(AncestorRelationColumn.Title, StringComparison.OrdinalIgnoreCase));
                                if (nodeRelationColumn != null)
                                {
                                    nodeRelationColumn.Category = AncestorRelationColumn.Category;
                                    nodeRelationColumn.SortIndex = AncestorRelationColumn.SortIndex;
                                    // Changed is set for every title match, even when nothing
                                    // differs, so a node with any matching column is saved.
                                    Changed = true;
                                }
                                else
                                {
                                    NFRelationColumn RelationColumn = AncestorRelationColumn.CreateClone(false, true, true, true) as NFRelationColumn;
                                    (node.GetNode() as NFStructureNode).AddRelationColumn(RelationColumn);
                                    RelationColumn.SortIndex = AncestorRelationColumn.SortIndex;
                                    this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, RelationColumn, node.GetNode());
                                    Changed = true;
                                }
                            }

                            // Columns found only on the node are numbered after the ancestor's
                            // highest SortIndex. Example: ancestor columns 1 to 3 and an extra
                            // "Notes" on the node give "Notes" 4.
                            ++NodeRelationColumnSortIndex;

                            // Reihenfolge der RelationColumns anpassen
                            var simpleCollection = (node.GetNode() as NFStructureNode).RelationColumns;
                            foreach (NFRelationColumn currentRelationColumn in simpleCollection)
                            {
                                if (ancestorRelationColumnCollection.FirstOrDefault(n => n.Title.Equals(currentRelationColumn.Title, StringComparison.OrdinalIgnoreCase)) == null)
                                {
                                    currentRelationColumn.SortIndex = NodeRelationColumnSortIndex;
                                    ++NodeRelationColumnSortIndex;
                                    Changed = true;
                                }
                            }

                            // The node is saved only if something was set, and the events follow
                            // only a successful save.
                            if (Changed && this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, node.GetNode() as NFStructureNode, true, null, true, true) == NFSaveResult.Success)
                            {
                                // The relation view refresh event is sent only when the saved node
                                // is this view's own node.
                                if (node.GetNode().Id == this._Node.Id)
                                {
                                    this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this._Node);
                                }
                                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(node);
                            }
                            break;
                        }
                    }
                    else
                    {
                        // A project ancestor is handled the same way with the project's relation
                        // columns.
                        NFProjectNodeViewModel projectNodeAncestor = vmAncestor as NFProjectNodeViewModel;
                        if (projectNodeAncestor != null)
                        {
                            if (projectNodeAncestor.Project.RelationColumns.Count >= (node.GetNode() as NFStructureNode).RelationColumns.Count)
                            {
                                if ((node.GetNode() as NFStructureNode).RelationColumns.Count == 0)
                                {
                                    NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
                                    rowColumn.Title = "Standard";
                                    rowColumn.Category = "RelationColumn_Standard";
                                    (node.GetNode() as NFStructureNode).AddRelationColumn(rowColumn);
                                }

                                Boolean Changed = false;
                                ObservableCollection<NFRelationColumn> ancestorRelationColumnCollection = (projectNodeAncestor.GetNode() as NFProject).RelationColumns;
                                ObservableCollection<NFRelationColumn> nodeRelationColumnCollection = (node.GetNode() as NFStructureNode).RelationColumns;

                                Int32 NodeRelationColumnSortIndex = ancestorRelationColumnCollection.Max(n => n.SortIndex);
                                foreach (NFRelationColumn AncestorRelationColumn in ancestorRelationColumnCollection)
                                {
                                    NFRelationColumn nodeRelationColumn = nodeRelationColumnCollection.FirstOrDefault(n => n.Title.Equals(AncestorRelationColumn.Title, StringComparison.OrdinalIgnoreCase));
                                    if (nodeRelationColumn != null)
                                    {
                                        nodeRelationColumn.Category = AncestorRelationColumn.Category;
                                        nodeRelationColumn.SortIndex = AncestorRelationColumn.SortIndex;
                                        Changed = true;
                                    }
                                    else
                                    {
                                        NFRelationColumn RelationColumn = AncestorRelationColumn.CreateClone(false, true, true, true) as NFRelationColumn;
                                        (node.GetNode() as NFStructureNode).AddRelationColumn(RelationColumn);
                                        RelationColumn.SortIndex = AncestorRelationColumn.SortIndex;
                                        this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, RelationColumn, node.GetNode());
                                        Changed = true;
                                    }
                                }

                                ++NodeRelationColumnSortIndex;

                                // Reihenfolge der RelationColumns anpassen
                                var SimpleCollection = (node.GetNode() as NFStructureNode).RelationColumns;
                                foreach (NFRelationColumn currentRelationColumn in SimpleCollection)
                                {
                                    if (ancestorRelationColumnCollection.FirstOrDefault(n => n.Title.Equals(currentRelationColumn.Title, StringComparison.OrdinalIgnoreCase)) == null)
                                    {
                                        currentRelationColumn.SortIndex = NodeRelationColumnSortIndex;
                                        ++NodeRelationColumnSortIndex;
                                        Changed = true;
                                    }
                                }

                                if (Changed && this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, node.GetNode() as NFStructureNode, true, null, true, true) == NFSaveResult.Success)
                                {
                                    if (node.GetNode().Id == this._Node.Id)
                                    {
                                        this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this._Node);
                                    }
                                    this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(node);
                                }
                                break;
                            }
                        }
                    }
                }
            }

            // The undo group closes after all selected nodes, so one undo reverts the whole
            // inheritance.
            this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.ProjectStructureViewModel.MyStructureItemViewModel);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the InheriteRelationColumns command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInheritRelationColumns()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }
            NFTreeNodeViewModel parent = nodes[0].Parent;
            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }
            if (this.IsClipboardCut)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// OnInheritDownRelationColumns Event Handler.
        /// </summary>
        public override void OnInheritDownRelationColumns()
        {
            this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.ProjectStructureViewModel.MyStructureItemViewModel);
            // The downward inheritance of this node's columns runs inside one undo group.
            this.InheritRelationColumnsDown(this.StructureNode.RelationColumns);
            this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.ProjectStructureViewModel.MyStructureItemViewModel);
        }

        /// <summary>
        /// Determines if the CanInheriteDownRelationColumns command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanInheritDownRelationColumns()
        {
            if (this.IsClipboardCut)
            {
                return false;
            }
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnRemoveEmptyRelationColumns Event Handler.
        /// </summary>
        public override void OnRemoveEmptyRelationColumns()
        {
            if (this.ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFStructureNodeNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leeren_Relationspalten_am_aktuellen_Strukturpunkt_entfernen_, Strings.NFStructureNodeNodeViewModel_OnAttachDocument_Sicherheitsabfrage, Elvobex.Common.NFMessageBoxButton.OKCancel, Elvobex.Common.NFMessageBoxImage.Warning, Elvobex.Common.NFMessageBoxResult.Ok) == Elvobex.Common.NFMessageBoxResult.Ok)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // The current annotation is saved and then cleared before any column is removed.
                this.ProjectStructureViewModel.InfrastructureClientService.SaveCurrentAnnotation(false, false, false);
                this.ProjectStructureViewModel.InfrastructureClientService.CurrentAnnotation = null;

                this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                // Columns without list items are marked for removal.
                List<NFRelationColumn> RemoveColumns = new List<NFRelationColumn>();
                foreach (NFRelationColumn RelationColumn in this._Node.RelationColumns)
                {
                    if (RelationColumn.ListItems.Count == 0)
                    {
                        RemoveColumns.Add(RelationColumn);
                    }
                }
                // If every column is empty, the first one is kept so the node still has one
                // column. Example: three empty columns lose the second and third.
                if (RemoveColumns.Count == this._Node.RelationColumns.Count)
                {
                    RemoveColumns.RemoveAt(0);
                }
                foreach (NFRelationColumn RelationColumn in RemoveColumns)
                {
                    // The column leaves the model before the repository delete; an undo entry is
                    // added only when the delete succeeds.
                    this._Node.RemoveRelationColumn(RelationColumn);
                    if (this.ProjectStructureViewModel.RepositoryService.DeleteRelationColumn(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, RelationColumn.Id))
                    {
                        this.ProjectStructureViewModel.CommandManager.AddDeleteAction(this.ProjectStructureViewModel.MyStructureItemViewModel, RelationColumn, RelationColumn.GetParent() as NFNode);
                    }
                }

                this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                // Attention: when using a firebird db the sort index has not been saved so far, so this is done here...
                this.ProjectStructureViewModel.RepositoryService.SaveRelationColumns(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._Node.RelationColumns, false, false);

                // The relation view refreshes only if a column was removed; the configuration
                // event is published in any case.
                if (RemoveColumns.Count > 0)
                {
                    this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this._Node);
                }
                this.ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(this);

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Determines if the RemoveEmptyRelationColumns command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanRemoveEmptyRelationColumns()
        {
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                foreach (NFRelationColumn RelationColumn in this._Node.RelationColumns)
                {
                    // True when an editable node has an empty column other than the first.
                    if (RelationColumn != this._Node.RelationColumns.First() && RelationColumn.ListItems.Count == 0)
                    {
                        return true;
                    }
                }
            }
            if (this.IsClipboardCut)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// OnMoveUp Event Handler.
        /// </summary>
        public override void OnMoveUp()
        {
            // The search starts at index 1, so the first child never moves up; it looks for this
            // view among the parent's children.
            for (Int32 Index = 1; Index < this.Parent.Children.Count; Index++)
            {
                if (this.Parent.Children[Index].Equals(this))
                {
                    this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                    NFStructureNode ThisNode = null;  // Knoten, der nach oben bewegt werden soll.
                    NFStructureNode AboveNode = null; // Knoten, der oben im Baum ist.
                    if (this.IsLink)
                    {
                        ThisNode = this.LinkNode as NFStructureNode;
                    }
                    else
                    {
                        ThisNode = this.GetNode() as NFStructureNode;
                    }

                    // The node above is resolved to its link entry when it is a link, like this
                    // node.
                    if (this.Parent.Children[Index - 1].IsLink)
                    {
                        AboveNode = this.Parent.Children[Index - 1].LinkNode as NFStructureNode;
                    }
                    else
                    {
                        AboveNode = this.Parent.Children[Index - 1].GetNode() as NFStructureNode;
                    }

                    // The sort indexes of this node and the node above are swapped. Example: this
                    // node at 4 and the node above at 3 become 3 and 4.
                    Int32 OldSortIndex = ThisNode.SortIndex;
                    ThisNode.SortIndex = AboveNode.SortIndex;
                    AboveNode.SortIndex = OldSortIndex;

                    // The loaded sync copies of both nodes are refreshed, then saved together with
                    // each node.
                    List<NFNode> SyncCopies1 = this.ProjectStructureViewModel.ProjectController.RefreshLoadedSyncCopies(this.ProjectStructureViewModel.MyStructureItemViewModel, ThisNode);
                    List<NFNode> SyncCopies2 = this.ProjectStructureViewModel.ProjectController.RefreshLoadedSyncCopies(this.ProjectStructureViewModel.MyStructureItemViewModel, AboveNode);

                    ThisNode.State = NFEntityState.Modified;
                    AboveNode.State = NFEntityState.Modified;

                    this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ThisNode, false, SyncCopies1, true, true);
                    this.ProjectStructureViewModel.RepositoryService.SaveStructureNode(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, AboveNode, false, SyncCopies2, true, true);

                    // The view children swap positions at the index found above.
                    this.Parent.Children.Move(Index, Index - 1);

                    // Tauschen im Datenmodell
                    if (AboveNode.Project != null && AboveNode.Project.RootNodes.Count > Index)
                    {
                        // The model collection is swapped at the same positions as the view, which
                        // expects the model to list the same children in the same order. The count
                        // check keeps the move inside the list.
                        AboveNode.Project.RootNodes.Move(Index, Index - 1);
                    }
                    else if (AboveNode.StructureNodeParent != null && AboveNode.StructureNodeParent.Children.Count > Index)
                    {
                        AboveNode.StructureNodeParent.Children.Move(Index, Index - 1);
                    }

                    // The undo entry records the same parent as source and target, with the old
                    // and new index.
                    this.ProjectStructureViewModel.CommandManager.AddMoveAction(ThisNode, this.MyStructureItemViewModel, this.MyStructureItemViewModel, ThisNode.GetParent() as NFNode, ThisNode.GetParent() as NFNode, OldSortIndex, ThisNode.SortIndex);

                    this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                    // Linked views of the parent reload, command states update and the tree gets
                    // focus back.
                    this.ProjectStructureViewModel.ReloadLinkedNodes(this.Parent);
                    this.ProjectStructureViewModel.UpdateCommandStates();
                    this.ProjectStructureViewModel.View.GiveFocusForTreeView();

                    this.Parent.ChildrenModified = true;
                    break;
                }
            }

        }

        /// <summary>
        /// Determines if the MoveUp command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanMoveUp()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            // Moving is blocked while the tree sorts by title or by date.
            if (this.ProjectStructureViewModel.SortByTitle || this.ProjectStructureViewModel.SortByReferencedOn)
            {
                return false;
            }

            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            // The first child cannot move up.
            if (this.Parent.Children.Any() && this.Equals(this.Parent.Children.First()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// OnMoveDown Event Handler.
        /// </summary>
        public override void OnMoveDown()
        {
            this.ProjectStructureViewModel.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

            // Moving down goes through the project manager's MoveNode, which updates the model
            // order itself, unlike OnMoveUp, which swaps sort indexes here.
            NFNode node = this.GetNode();                   // Knoten, der nach unten bewegt werden soll.
            Int32 oldSortIndex = node.SortIndex;
            if (this.IsLink)
            {
                node = this.LinkNode;
                oldSortIndex = this.LinkNode.SortIndex;
            }

            this.MyStructureItemViewModel.ProjectManager.MoveNode(node.Id, NodeMoveDirection.Down);

            // The view child moves from position SortIndex - 1 to SortIndex, which relies on
            // one-based sort indexes that match the view positions. Example: SortIndex 2 moves
            // view index 1 to 2.
            this.Parent.Children.Move(oldSortIndex - 1, oldSortIndex);

            // node.SortIndex is read after MoveNode, so the undo entry records the new index.
            this.ProjectStructureViewModel.CommandManager.AddMoveAction(node, this.MyStructureItemViewModel, this.MyStructureItemViewModel, node.GetParent() as NFNode, node.GetParent() as NFNode, oldSortIndex, node.SortIndex);

            this.ProjectStructureViewModel.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

            this.ProjectStructureViewModel.ReloadLinkedNodes(this.Parent);
            this.ProjectStructureViewModel.UpdateCommandStates();
            this.ProjectStructureViewModel.View.GiveFocusForTreeView();

            this.Parent.ChildrenModified = true;
        }

        /// <summary>
        /// Determines if the MoveDown command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanMoveDown()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (this.ProjectStructureViewModel.SortByTitle || this.ProjectStructureViewModel.SortByReferencedOn)
            {
                return false;
            }

            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }

            // The last child cannot move down.
            if (this.Parent.Children.Any() && this.Equals(this.Parent.Children.Last()))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// OnSortAscending Event Handler.
        /// </summary>
        public override void OnSortAscending()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<NFStructureNode> childNodes = new List<NFStructureNode>();
            // A link copies its master's title into the link entry, so it sorts by the master's
            // title.
            foreach (NFTreeNodeViewModel child in this.Children)
            {
                if (child.IsLink)
                {
                    child.LinkNode.Title = child.GetNode().Title;
                    childNodes.Add(child.LinkNode as NFStructureNode);
                }
                else
                {
                    childNodes.Add(child.GetNode() as NFStructureNode);
                }
            }

            // Sorting ignores case under the invariant culture, and only nodes whose SortIndex
            // differs from their new position change. Example: C at 1, a at 2, B at 3 become a=1,
            // B=2, C=3, all changed; already sorted children change nothing.
            List<NFStructureNode> sortedList = childNodes.OrderBy(node => node.Title, StringComparer.InvariantCultureIgnoreCase).ToList();
            List<NFStructureNode> changedNodes = new List<NFStructureNode>();
            Int32 oldSortIndex = 1;

            Dictionary<Guid, Tuple<Int32, Int32>> IdOldNewMap = new Dictionary<Guid, Tuple<int, int>>();

            foreach (NFStructureNode node in sortedList)
            {
                if (node.SortIndex != oldSortIndex)
                {
                    // IdOldNewMap keeps the old and new index per changed node for the sort undo
                    // entry.
                    IdOldNewMap.Add(node.Id, Tuple.Create(node.SortIndex, oldSortIndex));
                    node.SortIndex = oldSortIndex;
                    // Each changed node is marked modified so the batch save writes it.
                    node.Modified(true);
                    changedNodes.Add(node);
                }
                ++oldSortIndex;
            }

            if (changedNodes.Any())
            {
                // Only changed nodes are saved, and nothing is saved or refreshed when the order
                // was already right.
                this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, changedNodes, false, true);
                this.ProjectStructureViewModel.CommandManager.AddSortNodesAction(this.MyStructureItemViewModel, this.Parent, IdOldNewMap);

                // Reload linked nodes of this node's master
                this.ProjectStructureViewModel.ReloadLinkedNodes(this);

                // OnRefresh reloads this node, which rebuilds its children in the new order and
                // reselects it.
                this.OnRefresh();
                this.ChildrenModified = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the SortAccending command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanSortAscending()
        {
            // Sorting needs at least one view child, dummy included, and an editable project item.
            return this.Children.Any() && this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnSortDescending Event Handler.
        /// </summary>
        public override void OnSortDescending()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<NFStructureNode> childNodes = new List<NFStructureNode>();
            foreach (NFTreeNodeViewModel child in this.Children)
            {
                if (child.IsLink)
                {
                    child.LinkNode.Title = child.GetNode().Title;
                    childNodes.Add(child.LinkNode as NFStructureNode);
                }
                else
                {
                    childNodes.Add(child.GetNode() as NFStructureNode);
                }
            }

            // Same steps as OnSortAscending, in descending order.
            List<NFStructureNode> sortedList = childNodes.OrderByDescending(node => node.Title, StringComparer.InvariantCultureIgnoreCase).ToList();
            List<NFStructureNode> changedNodes = new List<NFStructureNode>();
            Int32 oldSortIndex = 1;

            Dictionary<Guid, Tuple<Int32, Int32>> IdOldNewMap = new Dictionary<Guid, Tuple<int, int>>();

            foreach (NFStructureNode node in sortedList)
            {
                if (node.SortIndex != oldSortIndex)
                {
                    IdOldNewMap.Add(node.Id, Tuple.Create(node.SortIndex, oldSortIndex));
                    node.SortIndex = oldSortIndex;
                    node.Modified(true);
                    changedNodes.Add(node);
                }
                ++oldSortIndex;
            }

            if (changedNodes.Any())
            {
                this.ProjectStructureViewModel.RepositoryService.SaveStructureNodes(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, changedNodes, false, true);
                this.ProjectStructureViewModel.CommandManager.AddSortNodesAction(this.MyStructureItemViewModel, this.Parent, IdOldNewMap);

                // The first link among the views GetAncestors returns for the first child is
                // looked up by its node Id. The found view reloads with its expand state restored,
                // and its linked views reload too.
                List<NFTreeNodeViewModel> List = this.Children.First().GetAncestors(null).ToList();
                NFTreeNodeViewModel First = List.FirstOrDefault(n => n.IsLink);
                if (First != null)
                {
                    NFTreeNodeViewModel linkPointer = this.ProjectStructureViewModel.FindTreeNode(First.GetNode().Id, true, false);
                    if (linkPointer != null)
                    {
                        linkPointer.Reload(false, false, true);
                        this.ProjectStructureViewModel.ReloadLinkedNodes(linkPointer);
                    }
                }

                // Reload linked nodes of this node's master
                this.ProjectStructureViewModel.ReloadLinkedNodes(this);

                this.OnRefresh();
                this.ChildrenModified = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the CanSortDescending command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanSortDescending()
        {
            return this.Children.Any() && this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnConvertToListItem Event Handler.
        /// </summary>
        public override void OnConvertToListItem()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<Guid> refreshParentsSyncCopyGuids = new List<Guid>();

            // Conversion needs a structure node parent; CanConvertToListItem also refuses project
            // parents.
            NFStructureNode parentStructNode = (this.Parent.GetNode() as NFStructureNode);
            if (parentStructNode == null)
            {
                return;
            }

            // Selected nodes are processed in sort index order through a SortedSet with the sort
            // index comparer; two views that compare equal keep only one.
            foreach (NFTreeNodeViewModel node in new SortedSet<NFTreeNodeViewModel>(this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList(), new NFTreeNodeViewModelSortIndexComparer()).ToList())
            {
                // The repository converts the node and returns the new item's Id. Guid.Empty means
                // nothing was converted, and the node is left alone.
                Guid listItemGuid = this.ProjectStructureViewModel.RepositoryService.ConvertStructureNodeToListItem(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, node.GetNode().Id, this.Parent.GetNode() as NFStructureNode, true);

                if (listItemGuid != Guid.Empty)
                {
                    refreshParentsSyncCopyGuids.Add(listItemGuid);

                    // The new item is loaded with its data before the undo entry, which records
                    // both Ids and both categories.
                    NFListItem listItem = this.ProjectStructureViewModel.RepositoryService.GetListItem(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, listItemGuid, true, true, true, true, true, false);
                    if (listItem != null)
                    {
                        this.ProjectStructureViewModel.CommandManager.AddConvertAction(this.ProjectStructureViewModel.MyStructureItemViewModel, this.Parent.GetNode() as NFStructureNode, NFDomainObjectType.StructureNode, NFDomainObjectType.ListItem, node.GetNode().Id, listItemGuid, node.GetNode().Category, listItem.Category);

                        // The node leaves the project manager, the parent's view children and the
                        // parent's model children.
                        this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.RemoveNode(node.GetNode() as NFStructureNode);

                        this.Parent.Children.Remove(node);
                        this.ProjectStructureViewModel.ReloadLinkedNodes(this.Parent);

                        NFStructureNode structureNode = node.GetNode() as NFStructureNode;
                        if (structureNode != null)
                        {
                            parentStructNode.RemoveChild(structureNode);
                        }

                        // The parent's relation columns are loaded first if needed, so the item
                        // can go into the first column.
                        if (!this.Parent.RelationColumnsLoaded || parentStructNode.RelationColumns.Count == 0)
                        {
                            foreach (var relationColumn in this.ProjectStructureViewModel.RepositoryService.GetStructureNodeRelationColumns(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, parentStructNode.Id).ToList())
                            {
                                parentStructNode.AddRelationColumn(relationColumn);
                            }

                            this.Parent.RelationColumnsLoaded = true;
                        }

                        // SortIndex 0 with AddListItem at -1 appends the item; all items of that
                        // column are then saved.
                        listItem.SortIndex = 0;
                        if (parentStructNode.RelationColumns.Count > 0)
                        {
                            parentStructNode.RelationColumns[0].AddListItem(listItem, -1, true);
                            listItem.State = NFEntityState.Modified;
                            this.ProjectStructureViewModel.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, parentStructNode.MyRepositoryId, parentStructNode.RelationColumns[0].ListItems, false, false);
                        }

                        
                        // The sync map gains the item under its group and loses the former node.
                        this.ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(this.MyStructureItemViewModel, listItem.SyncGroup, listItem.Id);

                        if (structureNode != null)
                        {
                           
                            this.ProjectStructureViewModel.ProjectController.RemoveFromSyncCopyMap(this.MyStructureItemViewModel, structureNode.SyncGroup, structureNode.Id);
                        }

                    }

                    // The converted node's state is set to Unchanged, so it is not saved as
                    // modified later.
                    node.GetNode().State = NFEntityState.Unchanged;
                }
            }

            // After at least one conversion, the parent is selected and expanded.
            if (refreshParentsSyncCopyGuids.Count > 0)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.Parent.IsSelected = true;
                this.Parent.IsExpanded = true;
               
             
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the CanConvertToListItem command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanConvertToListItem()
        {
            if (!this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                return false;
            }

            if (this.Parent is NFProjectNodeViewModel)
            {
                return false;
            }

            // Nodes with child nodes cannot be converted.
            if (this.StructureNode.Children.Any())
            {
                return false;
            }

            // Nodes with list items cannot be converted.
            if (this.StructureNode.RelationColumns.FirstOrDefault(rc => rc.ListItems.Any()) != null)
            {
                return false;
            }

            // Will allow to convert only simple nodes
            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            // There needs to be at least one node selected...
            if (this.ProjectStructureViewModel.SelectedNodes.Count == 0)
            {
                return false;
            }

            // Do not allow to convert system nodes
            if (this.GetNode().LogicalType == 22 ||
                this.GetNode().LogicalType == 24 ||
                this.GetNode().LogicalType == 20 ||
                this.GetNode().LogicalType == 19 ||
                this.GetNode().LogicalType == 26)
            {
                return false;
            }

            // Only allow convert when all selected nodes are on the same tree node level
            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }
            // Links are refused, and all selected nodes must share the first one's parent; a null
            // Parent passes.
            NFTreeNodeViewModel parent = nodes[0].Parent;

            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.IsLink)
                {
                    return false;
                }
                if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }
            if (this.IsClipboardCut)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// OnExport Event Handler.
        /// </summary>
        public override void OnExport()
        {
            // Exports all non-null selected nodes by Id into the Nfx target, titled after this
            // node and carrying the project's file storage settings.
            List<Guid> nodeGuidList = new List<Guid>();
            foreach (NFTreeNodeViewModel node in this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null))
            {
                nodeGuidList.Add(node.GetNode().Id);
            }

            NFExportDefinition definition = new NFExportDefinition
            {
                EnginePostfix = this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                RepositoryGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                ProjectGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id,
                ExportTarget = NFExportTarget.Nfx,
                SourceRootType = NFDomainObjectType.StructureNode,
                SourceRootGuidList = nodeGuidList,
                SourceRootTitle = this.GetNode().Title,
                FileStoreFilesystem = this.ProjectStructureViewModel.MyStructureItemViewModel.Project.FilesInFilesystem,
                FilesBasePath = this.ProjectStructureViewModel.MyStructureItemViewModel.Project.FileWorkspacePath,
                Secret = this.ProjectStructureViewModel.RepositoryService.GetSecret(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id)
            };
            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFShowExportWizardEvent>().Publish(definition);
        }

        /// <summary>
        /// Determines if the CanExport command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanExport()
        {
            if (NFIntegrationContext.ESTA)
            {
                return false;
            }
            if (!this.ProjectStructureViewModel.SelectedNodes.Any())
            {
                return false;
            }

            // Will allow to export simple or container nodes
            if (this.GetNode().IsHyperlink)
            {
                return false;
            }

            List<NFTreeNodeViewModel> nodes = this.ProjectStructureViewModel.SelectedNodes.Where(n => n != null).ToList();
            if (nodes.Count == 0)
            {
                return false;
            }
            NFTreeNodeViewModel parent = nodes[0].Parent;
            foreach (NFTreeNodeViewModel node in nodes)
            {
                if (node.Parent != null && !node.Parent.Equals(parent))
                {
                    return false;
                }
            }
            // Reader mode blocks export after the selection checks.
            return !this.ProjectStructureViewModel.InfrastructureClientService.ReaderMode;
        }

        /// <summary>
        /// OnImport Event Handler.
        /// </summary>
        public override void OnImport()
        {
            // Imports into the current repository without creating a project; both Nfx and
            // StrukFile sources are allowed.
            NFImportDefinition definition = new NFImportDefinition
            {
                EnginePostfix = this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix,
                RepositoryGuid = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id,
                ProjectFilesBasePath = this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.ProjectFilesBasePath,
                ImportSource = NFImportSource.Nfx |
                           NFImportSource.StrukFile,
                CreateNewProject = false,
            };

            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(definition);
        }

        /// <summary>
        /// Determines if the Import command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanImport()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A || NFIntegrationContext.ESTA)
            {
                return false;
            }
            if (this.GetNode().IsHyperlink)
            {
                return false;
            }
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// OnShowSyncCopies Event Handler.
        /// </summary>
        public override void OnShowSyncCopies()
        {
            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFShowSyncCopiesDialogEvent>().Publish(this.GetNode());
        }


        /// <summary>
        /// Determines if the ShowSyncCopies command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanShowSyncCopies()
        {
            if (this.ProjectStructureViewModel.SelectedNodes.Count != 1)
            {
                return false;
            }

            // Needs exactly one selected node in a sync group and no sync copies dialog already
            // open.
            return (this.GetNode().SyncGroup != Guid.Empty && !this.ProjectStructureViewModel.InfrastructureClientService.SyncCopiesDialogIsActive);
        }

        /// <summary>
        /// OnRefresh Event Handler.
        /// </summary>
        public override void OnRefresh()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The expansion is saved, the secondary views are reset before and after the reload,
            // and the expansion is restored at the end.
            Boolean Expanded = this.IsExpanded;

            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

            this.Reload(true);

            this.ProjectStructureViewModel.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

            //to make sure, that the onselected routine will be called
            this.IsSelected = false; 
            // Deselecting and reselecting makes SelectionChanged run again, and since Reload
            // lowered the load flags, relation columns and list items are fetched anew.
            this.IsSelected = true;
            this.IsExpanded = Expanded;

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the Refresh command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanRefresh()
        {
            if (this.ProjectStructureViewModel.SelectedNodes.Count > 1)
            {
                return false;
            }
            // Refresh needs an active project structure view on the service and at most one
            // selected node.
            return (this.ProjectStructureViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null);
        }

        /// <summary>
        /// OnNewSubNodeCollectionFolder Event Handler.
        /// </summary>
        public override void OnNewSubNodeCollectionFolder()
        {
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner;
            // These special sub nodes get no inheritance option and a fixed category, so the
            // dialog only asks for the title.
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            // Create a new collection folder by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            // The node is created without a reference node, with a fixed category and LogicalType
            // 10. CanNewSubNodeCollectionFolder, CanNewSubNodeEFile and CanNewSubNodeDocuments
            // accept this LogicalType as parent.
            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_CollectionFolder", false, false, false);
            node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
            node.LogicalType = 10;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            // The default column gets no title or category here, unlike in OnNewSubNode.
            node.AddRelationColumn(rowColumn);
                        
            // Saved and treated as new, so the linked views of this node reload.
            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            // When the new node is the only child, collapsing and re-expanding refreshes the
            // expander that was just opened.
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            // The undo entry and the selection follow only when AddChildNode returned a view
            // model, that is after a successful save.
            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeCollectionFolder command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeCollectionFolder()
        {
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                   this.GetNode().LogicalType == 10;
        }

        /// <summary>
        /// OnNewSubNodeEFile Event Handler.
        /// </summary>
        public override void OnNewSubNodeEFile()
        {
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen;
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            // Create a new file node by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_EFile", false, false, false);
            node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
            // LogicalType 11 is what CanUpdateFilePagination, CanGotoFileSheet and
            // CanNewSubNodeDocuments look for.
            node.LogicalType = 11;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeEFile command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeEFile()
        {
            // Creating this node type is blocked under the EIP and E2A flags.
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A)
            {
                return false;
            }
            // Allowed only under nodes of LogicalType 10.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                   this.GetNode().LogicalType == 10;
        }

        /// <summary>
        /// OnNewSubNodeDocuments Event Handler.
        /// </summary>
        public override void OnNewSubNodeDocuments()
        {
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner;
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            // Create a new documents folder by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            // Same steps as the other special sub nodes, with the documents category.
            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Documents", false, false, false);
            node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
            // LogicalType 12 is one of the values CanNewDocumentListItem accepts.
            node.LogicalType = 12;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeDocuments command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeDocuments()
        {
            // Allowed under nodes of LogicalType 10 or 11.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                  (this.GetNode().LogicalType == 10 ||
                   this.GetNode().LogicalType == 11);
        }

        /// <summary>
        /// OnNewSubNodePropertyClass Event Handler.
        /// </summary>
        public override void OnNewSubNodePropertyClass()
        {
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse;
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            // Create a new PropertyClass element by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_PropertyClass", false, false, false);
            node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
            // LogicalType 14 is the value CanNewSubNodeProperty requires of its parent.
            node.LogicalType = 14;
            
            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodePropertyClass command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodePropertyClass()
        {
            // Allowed only under a node of LogicalType 15 that has no view children yet, so such a
            // node takes at most one child through this command.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                   this.GetNode().LogicalType == 15 &&
                   !this.Children.Any();
        }

        /// <summary>
        /// OnNewSubNodeProperty Event Handler.
        /// </summary>
        public override void OnNewSubNodeProperty()
        {
            this.ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            this.ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeProperty_Neues_Schlagwort;
            this.ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            this.ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            // Create a new Property element by showing the NewStructureNode view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.ProjectController.NewNodeOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Property", false, false, false);
            node.Title = this.ProjectStructureViewModel.ProjectController.NewNodeTitle;
            // LogicalType 15 is the value CanNewSubNodePropertyClass requires of its parent.
            node.LogicalType = 15;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;

        }

        /// <summary>
        /// Determines if the NewSubNodeProperty command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeProperty()
        {
            // Allowed only under nodes of LogicalType 14.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                   this.GetNode().LogicalType == 14;
        }

        /// <summary>
        /// OnNewSubNodeBooleanAnd Event Handler.
        /// </summary>
        public override void OnNewSubNodeBooleanAnd()
        {
            // No dialog is shown: the node is created at once with a fixed localized title.
            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_BooleanAnd", false, false, false);
            node.Title = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeBooleanAnd_UND;
            // The node gets LogicalType 30, which allows further operator and filter sub nodes
            // below it.
            node.LogicalType = 30;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeBooleanAnd command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeBooleanAnd()
        {
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight)
            {
                // Allowed under nodes of LogicalType 22, 30 or 31, and under 32 only while it has
                // no model children, so a node created by OnNewSubNodeBooleanNot takes at most one
                // child through these commands.
                if (this.GetNode().LogicalType == 22 ||
                    this.GetNode().LogicalType == 30 ||
                    (this.GetNode().LogicalType == 32 && !this.StructureNode.Children.Any()) ||
                    this.GetNode().LogicalType == 31)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnNewSubNodeBooleanOr Event Handler.
        /// </summary>
        public override void OnNewSubNodeBooleanOr()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_BooleanOr", false, false, false);
            node.Title = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeBooleanOr_ODER;
            // The node gets LogicalType 31, which also accepts further operator and filter sub
            // nodes.
            node.LogicalType = 31;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeBooleanOr command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeBooleanOr()
        {
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight)
            {
                // Same parent rule as CanNewSubNodeBooleanAnd.
                if (this.GetNode().LogicalType == 22 ||
                    this.GetNode().LogicalType == 30 ||
                    (this.GetNode().LogicalType == 32 && !this.StructureNode.Children.Any()) ||
                    this.GetNode().LogicalType == 31)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnNewSubNodeBooleanNot Event Handler.
        /// </summary>
        public override void OnNewSubNodeBooleanNot()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_BooleanNot", false, false, false);
            node.Title = Strings.NFStructureNodeNodeViewModel_OnNewSubNodeBooleanNot_NICHT;
            // The node gets LogicalType 32; the Can checks admit a child below it only while it
            // has none.
            node.LogicalType = 32;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the CanNewSubNodeBooleanNot command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeBooleanNot()
        {
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight)
            {
                // Same parent rule as CanNewSubNodeBooleanAnd.
                if (this.GetNode().LogicalType == 22 ||
                    this.GetNode().LogicalType == 30 ||
                    (this.GetNode().LogicalType == 32 && !this.StructureNode.Children.Any()) ||
                    this.GetNode().LogicalType == 31)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnNewSubNodeFilterItem Event Handler.
        /// </summary>
        public override void OnNewSubNodeFilterItem()
        {
            // Create a new filter item by showing the QueryFilterItem view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFQueryFilterItemView", UriKind.Relative));
            // The filter dialog fills the query controller; without confirmation nothing is
            // created.
            if (!this.ProjectStructureViewModel.QueryController.QueryFilterItemOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_FilterItem", false, false, false);
            node.Title = this.ProjectStructureViewModel.QueryController.QueryFilterItemTitle;
            node.LogicalType = 23;
            // The filter expression from the dialog is stored in ExternalId1, with LogicalType 23.
            node.ExternalId1 = this.ProjectStructureViewModel.QueryController.QueryFilterItemExpression;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeFilterItem command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeFilterItem()
        {
            // Same parent rule as the operator nodes.
            if (this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight)
            {
                if (this.GetNode().LogicalType == 22 ||
                    this.GetNode().LogicalType == 30 ||
                    (this.GetNode().LogicalType == 32 && !this.StructureNode.Children.Any()) ||
                    this.GetNode().LogicalType == 31)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// OnNewSubNodeSortItem Event Handler.
        /// </summary>
        public override void OnNewSubNodeSortItem()
        {
            // Create a new sort item by showing the QuerySortItem view.
            this.ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFQuerySortItemView", UriKind.Relative));
            if (!this.ProjectStructureViewModel.QueryController.QuerySortItemOk)
            {
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            this.IsExpanded = true;

            // The category follows the ascending choice made in the dialog.
            NFStructureNode node = this.ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, this.ProjectStructureViewModel.QueryController.QuerySortItemAscending ? "_StructureNode_SortItemAsc" : "_StructureNode_SortItemDesc", false, false, false);
            node.Title = this.ProjectStructureViewModel.QueryController.QuerySortItemTitle;
            node.LogicalType = 25;
            // The sort expression is stored in ExternalId1, with LogicalType 25.
            node.ExternalId1 = this.ProjectStructureViewModel.QueryController.QuerySortItemExpression;

            NFRelationColumn rowColumn = NFRelationColumn.GetInstance(this.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(rowColumn);

            NFTreeNodeViewModel LastNode = this.AddChildNode(node, false, false, true, null, true, true);
            if (this.IsExpanded && this.Children.Count == 1)
            {
                this.IsExpanded = false;
                this.IsExpanded = true;
            }

            if (LastNode != null)
            {
                this.ProjectStructureViewModel.UnselectAll();
                this.ProjectStructureViewModel.CommandManager.AddCreateAction(this.ProjectStructureViewModel.MyStructureItemViewModel, node, this.GetNode());
                LastNode.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines if the NewSubNodeSortItem command can be executed.
        /// </summary>
        /// <returns>'True' if the command can be executed, 'False' otherwise.</returns>
        public override Boolean CanNewSubNodeSortItem()
        {
            // Allowed only under nodes of LogicalType 24.
            return this.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable &&
                   this.ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight &&
                   this.GetNode().LogicalType == 24;
        }

        #endregion
    }
}
