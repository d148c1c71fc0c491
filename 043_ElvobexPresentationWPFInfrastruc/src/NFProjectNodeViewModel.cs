/*
 * A tree-node view model for the project at the root of a project structure tree: it wraps one
 * NFProject and keeps the project's RootNodes list and this node's Children collection of child
 * view models in matching order. Children load lazily: a DummyChild placeholder marks an unloaded
 * level, and LoadNextLevel calls LoadAndAddChildren, which takes root nodes from the repository or
 * from the model and builds a view model for each through AddChildNode. Moves, removals and sorts
 * renumber SortIndex from 1 and save through the repository service, while creation commands
 * record undo actions in the shared CommandManager. Dialog-driven commands write their inputs to
 * ProjectStructureViewModel.ProjectController, navigate to the modal dialog region, then read the
 * result flags the dialog left there. Selection, refresh and relation column changes are broadcast
 * through the Prism event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Client.Core;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Core.Dto;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public sealed class NFProjectNodeViewModel : NFTreeNodeViewModel
    {
        private bool _Disposed;

        private readonly NFProject _projectModel;
        /// <summary>
        /// Backing field of Project and the value GetNode returns. The Project setter updates the
        /// base Node together with this field, whereas SetNode writes only this field and casts
        /// with as, so passing a node that is not an NFProject leaves it null.
        /// </summary>
        private NFProject _Project;

        /// <summary>
        /// ChildrenLoaded is derived from the model: a project that already carries root nodes is
        /// marked loaded, so the first LoadAndAddChildren builds view models from
        /// Project.RootNodes; a project with zero root nodes is not, and its first expansion
        /// queries GetRootNodes from the repository instead. Relation columns are marked loaded
        /// here, so SelectionChanged does not fetch them for a freshly built node.
        /// </summary>
        public NFProjectNodeViewModel(INFProjectStructureViewModel ProjectStructureViewModel, NFProject project, bool AsLink = false,
                                       NFStructureNode LinkItem = null, bool IsNewNode = false)
            : base(ProjectStructureViewModel, null, project, true, AsLink, LinkItem, IsNewNode)
        {
            cp = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
            NodeType = NFDomainObjectType.Project;
            OptionListType = NFOptionListType.ProjectNode;
            // Assigned through the property rather than the field, so the base Node is set as well
            // and a Project change notification is raised.
            Project = project;
            RelationColumnsLoaded = true;
            ChildrenLoaded = (Project.RootNodes.Count > 0);
        }

        protected override void Dispose(bool disposing)
        {
            _Disposed = true;
            base.Dispose(disposing);
        }

        public NFProject Project
        {
            get
            {
                return _Project;
            }
            set
            {
                // Assigning the instance already held does nothing and raises no notification;
                // otherwise the base Node and the field are both set before listeners hear of the
                // change, so GetNode and Node agree by then.
                if (value != _Project)
                {
                    Node = value;
                    _Project = value;
                    RaisePropertyChanged("Project");
                }
            }
        }

        public string Title
        {
            get
            {
                return Project.Title;
            }
            set
            {
                // Writes through to the wrapped model; with no project the value is dropped and no
                // notification is raised. ReferencedOn below follows the same rule.
                if (Project == null)
                    return;
                Project.Title = value;
                RaisePropertyChanged("Title");
            }
        }

        public DateTime? ReferencedOn
        {
            get
            {
                return Project.ReferencedOn;
            }
            set
            {
                if (Project == null)
                    return;
                Project.ReferencedOn = value;
                RaisePropertyChanged("ReferencedOn");
            }
        }

        public override NFNode GetNode()
        {
            return _Project;
        }

        public override void SetNode(NFNode Node)
        {
            _Project = Node as NFProject;
        }

        /// <summary>
        /// Replaces the wrapped project with a freshly loaded model and rebuilds the node's
        /// lazy-loading state. The repository is first asked for the project by id; if that returns
        /// null the node is left untouched. Otherwise children are reset to the placeholder, a new
        /// project manager is obtained and installed on the owning structure item, and the node is
        /// refreshed, selected and expanded as the flags ask.
        /// </summary>
        public override void Reload(bool Select = true, bool Expand = false, bool RestoreExpandState = false, bool MasterRefresh = true)
        {
            ProjectStructureViewModel.UnselectAll();

            var project = Project;
            // readProject serves only as an existence check; the model that actually replaces
            // Project comes from GetProject further down.
            var readProject = ProjectStructureViewModel.RepositoryService.GetProjectForOpen(ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, project.Id);
            if (readProject != null)
            {
                // ChildrenLoaded true makes LoadAndAddChildren build from the new model's
                // RootNodes rather than query GetRootNodes; NextLevelLoaded false lets
                // LoadNextLevel run again without Force.
                this.ChildrenLoaded = true;
                this.RelationColumnsLoaded = true;
                this.ListItemsLoaded = false;
                this.NextLevelLoaded = false;

                // Old child view models are dropped and the placeholder put back, so HasDummyChild
                // is true and the next LoadAndAddChildren rebuilds the children from the new
                // model.
                Children.Clear();
                Children.Add(DummyChild);

                // Expansion is remembered and then cleared, so RestoreExpandState can reopen the
                // node afterwards and a later assignment of true is a change from false.
                var wasExpanded = IsExpanded;
                IsExpanded = false;

                // A default LoadConfiguration is passed; the returned manager's ProjectModel
                // becomes the node's Project, which through the setter also updates the base Node.
                var loadConfiguration = new LoadConfiguration();

                var projectManager = cp.GetProject(project.Id, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                   loadConfiguration);
                Project = projectManager.ProjectModel;

                // The structure item is pointed at the new project manager before Refresh, so code
                // that reaches the project through MyStructureItemViewModel.ProjectManager, such
                // as the link lookup in LoadAndAddChildren, works on the new model.
                ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager = projectManager;
                ProjectStructureViewModel.MyStructureItemViewModel.RaisePropertyChangedEvents();

                // Runs after Project is reassigned because Refresh reads the category of
                // GetNode(), which now returns the new model.
                Refresh();
                // The local variable still holds the previous project instance; it is disposed
                // only after the new model is in place and refreshed, and only if the repository
                // manager handed back another one (it keeps the open project's model).
                if (!ReferenceEquals(project, Project))
                    project.Dispose();

                if (Select)
                {
                    IsSelected = true;
                }

                // Expand takes precedence; RestoreExpandState alone reopens the node only if it
                // was expanded before the reload. Example: Expand false, RestoreExpandState true
                // and wasExpanded true give IsExpanded true; with wasExpanded false the node stays
                // collapsed.
                if (Expand)
                {
                    IsExpanded = true;
                }
                else if (RestoreExpandState && wasExpanded)
                {
                    IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// The category is looked up by the node's domain object type and its full category name,
        /// where the flag passed to GetFullCategoryName is true for a link node and false
        /// otherwise. NodeTitle is raised afterwards so bindings on the displayed title re-read it.
        /// </summary>
        public override void Refresh()
        {
            if (IsLink)
                Category = ProjectStructureViewModel.SystemService.GetCategory(GetNode().DomainObjectType, GetNode().GetFullCategoryName(true));
            else
                Category = ProjectStructureViewModel.SystemService.GetCategory(GetNode().DomainObjectType, GetNode().GetFullCategoryName(false));
            RaisePropertyChanged("NodeTitle");
        }

        /// <summary>
        /// Returns the node to its never-loaded state: the model's root nodes and relation columns
        /// are emptied and the ChildrenLoaded, RelationColumnsLoaded and NextLevelLoaded flags are
        /// cleared. The next LoadAndAddChildren therefore fetches root nodes through GetRootNodes,
        /// and the next selection fetches relation columns through GetProjectRelationColumns.
        /// </summary>
        public override void Reset()
        {
            _Project.RootNodes.Clear();
            _Project.RelationColumns.Clear();

            ChildrenLoaded = false;
            RelationColumnsLoaded = false;
            NextLevelLoaded = false;
            Children.Clear();
            Children.Add(NFTreeNodeViewModel.DummyChild);
            IsExpanded = false;
        }

        /// <summary>
        /// Work happens only for a selection while SelectionEvents is enabled; a deselection is
        /// ignored. The wait cursor is shown for the duration and cleared at the end of the
        /// selected branch.
        /// </summary>
        public override void SelectionChanged(bool Selected)
        {
            if (ProjectStructureViewModel.SelectionEvents)
            {
                if (Selected)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // This node's structure item and structure view model become the active ones
                    // first; SaveCurrentAnnotation is called after the switch.
                    ProjectStructureViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel = ProjectStructureViewModel.MyStructureItemViewModel;
                    ProjectStructureViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel = ProjectStructureViewModel;
                    ProjectStructureViewModel.InfrastructureClientService.SaveCurrentAnnotation();

                    // Relation columns are fetched once per load: after this block
                    // RelationColumnsLoaded stays true until Reset, so selecting the node again
                    // does not add the same columns a second time.
                    if (!RelationColumnsLoaded)
                    {
                        foreach (var relationColumn in ProjectStructureViewModel.RepositoryService.GetProjectRelationColumns(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, _Project.Id).ToList())
                        {
                            _Project.AddRelationColumn(relationColumn);
                        }
                        RelationColumnsLoaded = true;
                    }

                    // While the attachment dialog is active only the selected-node references are
                    // updated; no undo action is recorded, no children are loaded and no events
                    // are published.
                    if (!ProjectStructureViewModel.InfrastructureClientService.AttachmentDialogIsActive)
                    {
                        // A selection-changed action is recorded only when the selection really
                        // moves to this node. Ids come from the link node for links and from the
                        // wrapped node otherwise; when nothing was selected before, oldId equals
                        // NewId, so selecting this project first records its own id twice.
                        if (ProjectStructureViewModel.SelectedNodeViewModel != this)
                        {
                            Guid NewId = (IsLink ? LinkNode.Id : GetNode().Id);

                            Guid oldId = (ProjectStructureViewModel.SelectedNodeViewModel != null ?
                                (ProjectStructureViewModel.SelectedNodeViewModel.IsLink ? ProjectStructureViewModel.SelectedNodeViewModel.LinkNode.Id : ProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id) : NewId);

                            ProjectStructureViewModel.CommandManager.AddSelectedTreeNodeChangedAction(ProjectStructureViewModel.MyStructureItemViewModel, oldId, NewId);
                        }

                        // Children are loaded before this node becomes the selected one and before
                        // the selection event goes out.
                        LoadNextLevel();

                        ProjectStructureViewModel.SelectedNodeViewModel = this;

                        NFProjectStructureViewModel.SelectedViewModelGlobal = this;

                        // The event carries the model itself, not this view model.
                        ProjectStructureViewModel.EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Publish(_Project);

                        // With the RefreshViewerByListItemSelection setting on, with false passed
                        // as the fallback, the viewer either gets the project to show its
                        // attachments or is cleared with the "$FromStructure" argument. The
                        // repository id is stamped on the node before it is published.
                        if (ProjectStructureViewModel.SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false))
                        {
                            if (GetNode().HasAttachments)
                            {
                                GetNode().MyRepositoryId = ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id;
                                ProjectStructureViewModel.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(GetNode());
                            }
                            else
                            {
                                ProjectStructureViewModel.EventAggregator.GetEvent<NFClearViewerEvent>().Publish("$FromStructure");
                            }
                        }

                        // With LicenseManager6 set, a "_RelationColumnData" request is sent to the
                        // PDF editor; the empty string, true and 10000 are passed as they stand.
                        if (ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
                        {
                            ProjectStructureViewModel.InfrastructureClientService.SendToPdfEditor("_RelationColumnData", "", true, 10000);
                        }
                    }
                    else
                    {
                        ProjectStructureViewModel.SelectedNodeViewModel = this;
                        NFProjectStructureViewModel.SelectedViewModelGlobal = this;
                    }

                    // Command states are updated in both branches, after the selection references
                    // have changed.
                    ProjectStructureViewModel.UpdateCommandStates();
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// The lock on the shared _LockLoadNextLevelObject keeps two callers from rebuilding the
        /// children at once. Without Force a level already loaded returns early; the method returns
        /// true on both paths. The wait cursor is cleared here only when the structure view model
        /// is not expanding, leaving it to that code otherwise.
        /// </summary>
        public override bool LoadNextLevel(bool Force = false)
        {
            lock (_LockLoadNextLevelObject)
            {
                if ((!Force) && this.NextLevelLoaded)
                    return true;

                Mouse.OverrideCursor = Cursors.Wait;

                LoadAndAddChildren();
                NextLevelLoaded = true;

                if (!ProjectStructureViewModel.Expanding)
                    Mouse.OverrideCursor = null;

                return true;
            }
        }

        /// <summary>
        /// Builds child view models only while the placeholder is present; with real children
        /// already shown it returns 0 and changes nothing.
        /// </summary>
        public override int LoadAndAddChildren()
        {
            if (!HasDummyChild)
                return 0;

            // Clearing removes the placeholder before the real children are added.
            Children.Clear();

            IList<NFStructureNode> childrenList = null;
            // The source depends on ChildrenLoaded: false asks the repository for the project's
            // root nodes, true uses the model's RootNodes. Either way the list is copied with
            // ToList, which matters because AddChildNode calls _Project.AddRootNode and so changes
            // RootNodes while the loop below runs.
            if (!ChildrenLoaded)
            {
                childrenList = ProjectStructureViewModel.RepositoryService.GetRootNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, _Project.Id, false, false, false, true, true, true).ToList();
            }
            else
            {
                childrenList = _Project.RootNodes.ToList();
            }

            foreach (var structureNode in childrenList)
            {
                //Bei Links müssen die NFProject-Flags auch aus dem verknüpften Element übernommen werden!
                if (structureNode.IsLink)
                {
                    // A link is shown through its master node, looked up by LinkedToId in the
                    // structure item's project manager; a link whose master cannot be found gets
                    // no view model.
                    var masterStructureNode = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.FindStructureNodeById(structureNode.LinkedToId);
                    if (masterStructureNode != null)
                        AddChildNode(structureNode, false, false, false, masterStructureNode);
                }
                else
                {
                    AddChildNode(structureNode, false, false, false);
                }
            }

            // Both paths end with the children marked loaded, and the ChildrenModified flag that
            // AddChildNode sets during the loop is cleared again, since a load is not an edit.
            ChildrenLoaded = true;
            ChildrenModified = false;

            // The count is read from the model's root node list after the adds, not from the view
            // models built, so it can include link nodes skipped above.
            return _Project.RootNodes.Count;
        }


        /// <summary>
        /// Inserts a structure node as a root node of the project and, once any requested save has
        /// succeeded, creates and registers its view model. Returns that view model, or null when
        /// SaveStructureNode does not report Success.
        /// </summary>
        public override NFTreeNodeViewModel AddChildNode(NFStructureNode NewNode, bool ExpandParent = false, bool SelectNewNode = false, bool Save = false,
                                                          NFStructureNode MasterNode = null, bool ChangeSortIndex = true, bool IsNewNode = false, bool RefreshAllLinks = false)
        {
            if (ExpandParent)
                IsExpanded = true;

            // The model insertion uses the SortIndex as it arrives, converted to a zero-based
            // position, before the normalisation below changes it.
            _Project.AddRootNode(NewNode, NewNode.SortIndex - 1);

            // An unset or out-of-range SortIndex becomes the position after the last child.
            // Example: with 3 children, SortIndex 0 becomes 4; SortIndex 7 becomes 4 when
            // ChangeSortIndex is true and stays 7 when it is false.
            if (NewNode.SortIndex <= 0 || (ChangeSortIndex && NewNode.SortIndex > Children.Count + 1))
            {
                NewNode.SortIndex = Children.Count + 1;
            }

            // Without Save the result stays Success, so creating the view model does not depend on
            // the repository.
            var saveResult = NFSaveResult.Success;

            if (Save)
            {
                saveResult = ProjectStructureViewModel.RepositoryService.SaveStructureNode(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, NewNode, true, null, true, true);
            }

            if (saveResult == NFSaveResult.Success)
            {
                NFStructureNodeNodeViewModel childNodeViewModel = null;
                // A link with a master gets a view model built on the master node with NewNode as
                // its link item. A link passed without MasterNode falls to the else branch and is
                // shown as an ordinary node.
                if (NewNode.IsLink && MasterNode != null)
                {
                    childNodeViewModel = new NFStructureNodeNodeViewModel(ProjectStructureViewModel, this, MasterNode, true, NewNode, IsNewNode);

                    // StructureNodeViewModels groups every view model that shows the same node
                    // under that node's id, the master's id for links, so an original and its
                    // links share one list. The first view model for an id creates the list.
                    if (ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(MasterNode.Id))
                    {
                        ProjectStructureViewModel.StructureNodeViewModels[MasterNode.Id].Add(childNodeViewModel);
                    }
                    else
                        ProjectStructureViewModel.StructureNodeViewModels.Add(MasterNode.Id, new List<NFTreeNodeViewModel>() { childNodeViewModel });
                }
                else
                {
                    childNodeViewModel = new NFStructureNodeNodeViewModel(ProjectStructureViewModel, this, NewNode, false, null, IsNewNode);

                    if (ProjectStructureViewModel.StructureNodeViewModels.ContainsKey(NewNode.Id))
                    {
                        ProjectStructureViewModel.StructureNodeViewModels[NewNode.Id].Add(childNodeViewModel);
                    }
                    else
                        ProjectStructureViewModel.StructureNodeViewModels.Add(NewNode.Id, new List<NFTreeNodeViewModel>() { childNodeViewModel });
                }

                // A model that has children but whose new view model has none gets the
                // placeholder, so its level can be loaded lazily when expanded.
                if (NewNode.Children.Any() && !childNodeViewModel.Children.Any())
                {
                    childNodeViewModel.Children.Add(NFTreeNodeViewModel.DummyChild);
                    childNodeViewModel.ChildrenLoaded = true;
                    childNodeViewModel.NextLevelLoaded = false;
                }

                // Positions follow SortIndex. Example: with 2 children, SortIndex 3 appends;
                // SortIndex 1 inserts at index 0.
                if (NewNode.SortIndex >= Children.Count + 1)
                {
                    Children.Add(childNodeViewModel);
                }
                else
                {
                    Children.Insert(NewNode.SortIndex - 1, childNodeViewModel);
                }

                // IsExpanded was already set true at the top, so it is cleared and set again to
                // make the expansion apply after the insert.
                if (ExpandParent)
                {
                    IsExpanded = false;
                    IsExpanded = true;
                }

                // Selecting the new node clears every other selection first.
                if (SelectNewNode)
                {
                    ProjectStructureViewModel.UnselectAll();
                    childNodeViewModel.IsSelected = true;
                }

                // Nodes in a sync group are registered in the project controller's sync copy map
                // under their group and id.
                if (NewNode.SyncGroup != Guid.Empty)
                {
                    ProjectStructureViewModel.ProjectController.AddToSyncCopyMap(ProjectStructureViewModel.MyStructureItemViewModel, NewNode.SyncGroup, NewNode.Id);
                }

                ChildrenModified = true;

                return childNodeViewModel; //full success
            }

            return null;
        }

        /// <summary>
        /// Attaches an existing child view model to this project, either next to an anchor or at
        /// the end, keeping RootNodes and Children in the same order. For a link child the link
        /// node goes into the model, for others the wrapped node. sourceProjectId records which
        /// project the child came from and decides how it is saved; it stays Guid.Empty when the
        /// child has no structure item.
        /// </summary>
        public override void AddChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
        {
            List<NFStructureNode> nodes = new List<NFStructureNode>();
            var sourceProjectId = Guid.Empty;
            if (ChildNode.MyStructureItemViewModel != null)
            {
                sourceProjectId = ChildNode.MyStructureItemViewModel.Project.Id;
            }

            if (BeforeAfterNode != null)
            {
                if (ChildNode.IsLink)
                {
                    // The anchor is located in RootNodes by its link node or its wrapped node; an
                    // anchor that is not a root node ends the call with nothing changed.
                    var BeforeIndex = Project.RootNodes.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                    if (BeforeIndex < 0)
                        return;

                    if (Before)
                        Project.AddRootNode(ChildNode.LinkNode as NFStructureNode, BeforeIndex);
                    else
                        Project.AddRootNode(ChildNode.LinkNode as NFStructureNode, BeforeIndex + 1);

                    // All root nodes are renumbered from 1 and every one is queued for saving;
                    // Unchanged nodes are raised to Modified while other states are kept. Example:
                    // [A, B, C] with X inserted before B gives [A, X, B, C] with SortIndex 1 to 4.
                    for (int i = 0; i < Project.RootNodes.Count; i++)
                    {
                        Project.RootNodes[i].SortIndex = (i + 1);
                        if (Project.RootNodes[i].State == NFEntityState.Unchanged)
                            Project.RootNodes[i].State = NFEntityState.Modified;
                        nodes.Add(Project.RootNodes[i]);
                    }

                    // Children are inserted at the same index as the model, which keeps the two
                    // lists aligned as long as they matched position for position before. A child
                    // already present is not inserted again.
                    if (!Children.Contains(ChildNode))
                    {
                        if (Before)
                            Children.Insert(BeforeIndex, ChildNode);
                        else
                            Children.Insert(BeforeIndex + 1, ChildNode);
                    }
                }
                else
                {
                    // Same steps as the link branch, using the wrapped node instead of the link
                    // node.
                    var BeforeIndex = Project.RootNodes.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                    if (BeforeIndex < 0)
                        return;

                    if (Before)
                        Project.AddRootNode(ChildNode.GetNode() as NFStructureNode, BeforeIndex);
                    else
                        Project.AddRootNode(ChildNode.GetNode() as NFStructureNode, BeforeIndex + 1);

                    for (int i = 0; i < Project.RootNodes.Count; i++)
                    {
                        Project.RootNodes[i].SortIndex = (i + 1);
                        if (Project.RootNodes[i].State == NFEntityState.Unchanged)
                            Project.RootNodes[i].State = NFEntityState.Modified;
                        nodes.Add(Project.RootNodes[i]);
                    }

                    if (!Children.Contains(ChildNode))
                    {
                        if (Before)
                            Children.Insert(BeforeIndex, ChildNode);
                        else
                            Children.Insert(BeforeIndex + 1, ChildNode);
                    }
                }
            }
            else
            {
                // With no anchor the child is appended: its SortIndex is zeroed, AddRootNode gets
                // -1, and only this one node is queued for saving; the other root nodes keep their
                // numbers.
                if (ChildNode.IsLink)
                {
                    ChildNode.LinkNode.SortIndex = 0;
                    Project.AddRootNode(ChildNode.LinkNode as NFStructureNode, -1);
                    if (ChildNode.LinkNode.State == NFEntityState.Unchanged)
                        ChildNode.LinkNode.State = NFEntityState.Modified;
                    nodes.Add(ChildNode.LinkNode as NFStructureNode);

                    if (!Children.Contains(ChildNode))
                        Children.Add(ChildNode);
                }
                else
                {
                    ChildNode.GetNode().SortIndex = 0;
                    Project.AddRootNode(ChildNode.GetNode() as NFStructureNode, -1);
                    if (ChildNode.GetNode().State == NFEntityState.Unchanged)
                        ChildNode.GetNode().State = NFEntityState.Modified;
                    nodes.Add(ChildNode.GetNode() as NFStructureNode);

                    if (!Children.Contains(ChildNode))
                        Children.Add(ChildNode);
                }
            }

            // Parent is reassigned after both lists are updated, in every path that gets this far.
            ChildNode.Parent = this;

            ChildrenModified = true;

            if (Save)
            {
                // A child from the same project is saved together with the whole renumbered list
                // in one SaveStructureNodes call.
                if (sourceProjectId == ProjectStructureViewModel.MyStructureItemViewModel.Project.Id)
                {
                    ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Project.Id, nodes);
                }
                else
                {
                    // For a child from another project, each node is saved singly and the moved
                    // node drops its sync group membership. A "_SyncCopy" category suffix is
                    // stripped, so "Folder_SyncCopy" becomes "Folder".
                    var movedNode = ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode;
                    foreach (var node in nodes)
                    {
                        if (node == movedNode)
                        {
                            node.SyncGroup = Guid.Empty;
                            if (node.Category.EndsWith("_SyncCopy"))
                            {
                                node.Category = node.Category.Substring(0, node.Category.Length - "_SyncCopy".Length);
                                ChildNode.Refresh();
                                node.NotifyPropertyChanged("Category");
                            }
                        }
                        ProjectStructureViewModel.RepositoryService.SaveStructureNode(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, node, true, null, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the child's node, the link node for links, from the model, then renumbers the
        /// remaining root nodes from 1 and marks every one Modified, unlike AddChild, which only
        /// raises Unchanged nodes. Example: [A, B, C] without B gives A = 1 and C = 2, both saved
        /// when Save is true.
        /// </summary>
        public override void RemoveChild(NFTreeNodeViewModel ChildNode, bool Save = true)
        {
            List<NFStructureNode> nodes = new List<NFStructureNode>();

            if (ChildNode.IsLink)
            {
                Project.RemoveRootNode(ChildNode.LinkNode as NFStructureNode);
            }
            else
            {
                Project.RemoveRootNode(ChildNode.GetNode() as NFStructureNode);
            }

            for (int i = 0; i < Project.RootNodes.Count; i++)
            {
                Project.RootNodes[i].SortIndex = (i + 1);
                Project.RootNodes[i].State = NFEntityState.Modified;
                nodes.Add(Project.RootNodes[i]);
            }

            if (Save)
            {
                ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Project.Id, nodes);
            }

            // The view model is removed after the save, and only if present.
            if (Children.Contains(ChildNode))
                Children.Remove(ChildNode);

            ChildrenModified = true;
        }

        public override void ReOrderChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
        {
            List<NFStructureNode> nodes = new List<NFStructureNode>();

            // If the anchor is not a root node, or is the child itself, nothing is changed and
            // nothing is saved.
            var Anchor = BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode;
            if (Anchor == (ChildNode.IsLink ? ChildNode.LinkNode as NFStructureNode : ChildNode.GetNode() as NFStructureNode) || !Project.RootNodes.Contains(Anchor))
                return;

            // The child is taken out of both lists first, so the anchor's index is read from the
            // shortened list. Example: [A, B, C, D] moving D before B removes D, finds B at 1 and
            // gives [A, D, B, C]; a child not yet among the root nodes is simply inserted.
            if (Project.RootNodes.Contains(ChildNode.IsLink ? (ChildNode.LinkNode as NFStructureNode) : (ChildNode.GetNode() as NFStructureNode)))
            {
                Project.RootNodes.Remove(ChildNode.IsLink ? (ChildNode.LinkNode as NFStructureNode) : (ChildNode.GetNode() as NFStructureNode));
            }

            if (Children.Contains(ChildNode))
                Children.Remove(ChildNode);

            // Renumbering, the matching Children insert, the save and ChildrenModified all happen
            // only when the anchor is found.
            var BeforeIndex = Project.RootNodes.IndexOf(Anchor);
            if (BeforeIndex >= 0)
            {
                if (Before)
                    Project.RootNodes.Insert(BeforeIndex, ChildNode.IsLink ? (ChildNode.LinkNode as NFStructureNode) : (ChildNode.GetNode() as NFStructureNode));
                else
                    Project.RootNodes.Insert(BeforeIndex + 1, ChildNode.IsLink ? (ChildNode.LinkNode as NFStructureNode) : (ChildNode.GetNode() as NFStructureNode));

                // Every root node gets its position plus one as SortIndex and is marked Modified,
                // so the whole list is saved.
                for (int i = 0; i < Project.RootNodes.Count; i++)
                {
                    Project.RootNodes[i].SortIndex = (i + 1);
                    Project.RootNodes[i].State = NFEntityState.Modified;
                    nodes.Add(Project.RootNodes[i]);
                }

                if (Before)
                    Children.Insert(BeforeIndex, ChildNode);
                else
                    Children.Insert(BeforeIndex + 1, ChildNode);

                if (Save)
                {
                    ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Project.Id, nodes);
                }

                ChildrenModified = true;
            }
        }

        /// <summary>
        /// Saving goes through the structure item's project manager with a default
        /// SaveConfiguration; the structure item raises its property-change events first.
        /// </summary>
        public override void Save(bool FullTextUpdateAndConcurrencyDialog = true)
        {
            ProjectStructureViewModel.MyStructureItemViewModel.RaisePropertyChangedEvents();
            ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.SaveProject(new SaveConfiguration());
        }

        /// <summary>
        /// Builds one entry per relation column as Title~R,G,B, with the colour taken from the
        /// column's category, and joins entries with |. Example: columns Standard with 0,0,255 and
        /// Notes with 255,0,0 give "Standard~0,0,255|Notes~255,0,0". No project or no columns
        /// yields an empty string.
        /// </summary>
        public override string GetRelationColumnDataString()
        {
            string ret = "";

            if (_Project != null)
            {
                foreach (var col in _Project.RelationColumns)
                {
                    var category = ProjectStructureViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, col.Category);

                    var relationColumnData = string.Format("{0}~{1},{2},{3}", col.Title, category.ColorR,category.ColorG, category.ColorB);

                    // The separator goes before every entry but the first, since ret is blank only
                    // before the first append.
                    if (!string.IsNullOrWhiteSpace(ret))
                        ret += "|";
                    ret += relationColumnData;
                }
            }

            return ret;
        }


        #region overrides

        public override string ToString()
        {
            if (Project != null)
                return "'" + Project.Title + "'";
            return "?";
        }

        /// <summary>
        /// The link clipboard gets the distinct nodes behind the selection: null entries are
        /// skipped, and two view models whose GetNode() returns the same node contribute one entry.
        /// Cut flags are then removed from all nodes.
        /// </summary>
        public override void OnCopyAsLink()
        {
            List<NFNode> selectedOriginalNodes = new List<NFNode>();

            foreach (var selectedNode in ProjectStructureViewModel.SelectedNodes.Where(n => (n != null)))
            {
                if (!selectedOriginalNodes.Contains(selectedNode.GetNode()))
                    selectedOriginalNodes.Add(selectedNode.GetNode());
            }

            ProjectStructureViewModel.CopyNodeLinksToClipboard(selectedOriginalNodes);
            ProjectStructureViewModel.RemoveAllCutFlags();
        }

        /// <summary>
        /// Copying as link needs an editable structure item, a node that is not a hyperlink, and at
        /// least one non-null selected node; any selected node that is null, marked as cut, or
        /// itself a link rejects the whole selection.
        /// </summary>
        public override bool CanCopyAsLink()
        {
            if (!ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                return false;

            if (GetNode().IsHyperlink)
                return false;

            if ((ProjectStructureViewModel.SelectedNodes.Count == 0) || (ProjectStructureViewModel.SelectedNodes.All(n => (n == null))))
                return false;

            foreach (var selectedNode in ProjectStructureViewModel.SelectedNodes)
            {
                if (selectedNode == null)
                    return false;

                if (selectedNode.IsClipboardCut)
                    return false;

                if (selectedNode.IsLink)
                    return false;

                if (selectedNode.IsClipboardCut)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The four insert commands differ only in the positional flags passed to
        /// AddNodesFromClipboardAsChildren: none here, true for sync copy, false and true for link,
        /// false, false and true for hyperlink.
        /// </summary>
        public override void OnInsertAsChild()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            AddNodesFromClipboardAsChildren();

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Pasting needs an editable item and structure nodes in the clipboard; several selected
        /// nodes are allowed only while drag and drop is active, and a node marked as cut cannot
        /// receive a paste.
        /// </summary>
        public override bool CanInsertAsChild()
        {
            if (!ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                return false;

            if (!ProjectStructureViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                return false;

            if (!ProjectStructureViewModel.DragDropIsActive && (ProjectStructureViewModel.SelectedNodes.Count > 1))
                return false;

            if (IsClipboardCut)
                return false;

            // Every copied item must be a structure node other than this project's node that
            // CanBeChildOfProject accepts for this project and license; any other item rejects the
            // paste. An empty list passes this loop.
            foreach (var item in ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (item.Equals(GetNode()))
                    return false;

                if (item is NFStructureNode)
                {
                    if (!(item as NFStructureNode).CanBeChildOfProject(GetNode() as NFProject, ProjectStructureViewModel.InfrastructureClientService.License))
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        public override void OnInsertAsChildSyncCopy()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            AddNodesFromClipboardAsChildren(true);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Adds to the paste checks that the last copy was not a cut and that the clipboard data
        /// belongs to this structure item's project, tested through StructureNodesDataForProject
        /// with its id.
        /// </summary>
        public override bool CanInsertAsChildSyncCopy()
        {
            if (!ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                return false;

            if (!ProjectStructureViewModel.StructureNodesForProjectInClipboard())
                return false;

            if (ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
                return false;

            if (!ProjectStructureViewModel.DragDropIsActive && (ProjectStructureViewModel.SelectedNodes.Count > 1))
                return false;

            if (!ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
                return false;

            if (IsClipboardCut)
                return false;

            foreach (var item in ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (item.Equals(GetNode()))
                    return false;

                if (item is NFStructureNode)
                {
                    if (!(item as NFStructureNode).CanBeChildOfProject(GetNode() as NFProject, ProjectStructureViewModel.InfrastructureClientService.License))
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        public override void OnInsertAsChildLink()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // The link variant asks the cut-copy-paste manager to read the clipboard's structure
            // node data before inserting; the other insert commands do not.
            ProjectStructureViewModel.CutCopyPasteManager.GetClipboardDataForStructureNodes();

            AddNodesFromClipboardAsChildren(false, true);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Link insertion keeps the sync copy checks and adds one more: neither this node nor any
        /// ancestor returned by GetAncestors may be a link.
        /// </summary>
        public override bool CanInsertAsChildLink()
        {
            if (!ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                return false;

            if (!ProjectStructureViewModel.StructureNodesForProjectInClipboard())
                return false;

            if (ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
                return false;

            if (!ProjectStructureViewModel.CutCopyPasteManager.StructureNodesDataForProject(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
                return false;

            if (!ProjectStructureViewModel.DragDropIsActive && (ProjectStructureViewModel.SelectedNodes.Count > 1))
                return false;

            if (IsClipboardCut)
                return false;

            if (IsLink)
                return false;

            foreach (var item in GetAncestors(this))
            {
                if (item.IsLink)
                    return false;
            }

            foreach (var item in ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeList)
            {
                if (item.Equals(GetNode()))
                    return false;

                if (item is NFStructureNode)
                {
                    if (!(item as NFStructureNode).CanBeChildOfProject(GetNode() as NFProject, ProjectStructureViewModel.InfrastructureClientService.License))
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        public override void OnInsertAsChildHyperlink()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            AddNodesFromClipboardAsChildren(false, false, true);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Hyperlinks are checked against LastCopiedNodeLinkList instead of the copied node list.
        /// </summary>
        public override bool CanInsertAsChildHyperlink()
        {
            if (!ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                return false;

            if (!ProjectStructureViewModel.StructureNodeLinksInClipboard())
                return false;

            if (ProjectStructureViewModel.CutCopyPasteManager.LastCopyOperationForCut)
                return false;

            if (!ProjectStructureViewModel.DragDropIsActive && (ProjectStructureViewModel.SelectedNodes.Count > 1))
                return false;

            if (IsClipboardCut)
                return false;

            foreach (var item in ProjectStructureViewModel.CutCopyPasteManager.LastCopiedNodeLinkList)
            {
                if (item.Equals(GetNode()))
                    return false;

                // A copied project is accepted when ESTA is off or when it is this structure
                // item's project; with ESTA on, a structure node must also come from this project.
                // Example: ESTA on and a node whose MyProjectId is another project's id rejects
                // the paste.
                if (item is NFProject)
                {
                    if (!NFIntegrationContext.ESTA || ((item as NFProject).Id == ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
                        continue;

                    return false;
                }

                if (item is NFStructureNode)
                {
                    if (NFIntegrationContext.ESTA && ((item as NFStructureNode).MyProjectId != ProjectStructureViewModel.MyStructureItemViewModel.Project.Id))
                        return false;

                    if (!(item as NFStructureNode).CanBeChildOfProject(GetNode() as NFProject, ProjectStructureViewModel.InfrastructureClientService.License))
                        return false;
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Toggles edit mode on the currently selected node view model, which is not necessarily
        /// this one.
        /// </summary>
        public override void OnRename()
        {
            ProjectStructureViewModel.SelectedNodeViewModel.IsInEditMode = !ProjectStructureViewModel.SelectedNodeViewModel.IsInEditMode;
        }

        public override bool CanRename()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// Fills the ProjectController fields that the new-node dialog reads, shows the dialog in
        /// the modal region and reads NewNodeOk right after RequestNavigate returns; when it is
        /// false nothing is created. Inheriting relation columns is offered only when the project
        /// has more than one.
        /// </summary>
        public override void OnNewSubNode()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewSubNode_Neue_Wurzel_Strukturpunkte;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = (Project.RelationColumns.Count > 1);
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = true;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            IsExpanded = true;
            ProjectStructureViewModel.UnselectAll();

            NFTreeNodeViewModel newNodeViewModel = null;

            Mouse.OverrideCursor = Cursors.Wait;
            // NewNodeCount nodes are created, each with the dialog's title and its own
            // AddChildNode call that saves it; a create action is recorded for each whether or not
            // AddChildNode returned a view model.
            for (var i = 0; i < ProjectStructureViewModel.ProjectController.NewNodeCount; i++)
            {
                // Unlike the dedicated folder commands below, this one passes the project node as
                // the parent and the category chosen in the dialog.
                var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(GetNode(), ProjectStructureViewModel.ProjectController.NewNodeCategory);

                newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;

                // Inherited columns are clones of every project column; otherwise the node gets
                // one default column titled Standard with category RelationColumn_Standard.
                if (ProjectStructureViewModel.ProjectController.NewNodeInheritsRelationColumns)
                {
                    for (int cols = 0; cols < _Project.RelationColumns.Count; cols++)
                    {
                        newModel.AddRelationColumn(_Project.RelationColumns[cols].CreateClone(false, true, true, true) as NFRelationColumn);
                    }
                }
                else
                {
                    var newcol = NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default);
                    newcol.Title = "Standard";
                    newcol.Category = "RelationColumn_Standard";

                    newModel.AddRelationColumn(newcol);
                }

                newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, Project);
            }

            // The backing field is cleared directly so the setter sees a change from false to true
            // and the expansion is applied again.
            if (IsExpanded && Children.Count > 0)
            {
                _IsExpanded = false;
                IsExpanded = true;
            }

            // Only the last created node is selected.
            if (newNodeViewModel != null)
            {
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Needs an editable item, the LicenseManager flag and a project LogicalType of 0 or 1,
        /// compared as numbers.
        /// </summary>
        public override bool CanNewSubNode()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseManager &&
                   ((ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 0) || (ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1));
        }

        /// <summary>
        /// The first column of a project gets type Default and title Standard; later ones get type
        /// Standard and a numbered title from the localized format string. Example: with 2 existing
        /// columns the title is built with 3.
        /// </summary>
        public override void OnAddRelationColumn()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var newCol = NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, _Project.RelationColumns.Count == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
            if (_Project.RelationColumns.Count == 0)
                newCol.Title = "Standard";
            else
                newCol.Title = string.Format(Strings.NFProjectNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_, _Project.RelationColumns.Count + 1);
            newCol.Category = "RelationColumn_Standard";
            // The column is added to the model before it is saved; the undo action and the two
            // events follow only a successful save.
            _Project.AddRelationColumn(newCol);

            var saveResult = ProjectStructureViewModel.RepositoryService.SaveRelationColumn(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, newCol);
            if (saveResult == NFSaveResult.Success)
            {
                ProjectStructureViewModel.CommandManager.AddCreateAction(MyStructureItemViewModel, newCol, Project);

                ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Publish(newCol);
                ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(this);
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanAddRelationColumn()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// Sorts the shown children by title, ignoring case under the invariant culture, and
        /// renumbers them from 1; only nodes whose SortIndex changes are marked modified, saved,
        /// and recorded as old and new pairs for undo.
        /// </summary>
        public override void OnSortAscending()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<NFStructureNode> _childrenNodesToSort = new List<NFStructureNode>();

            foreach (var child in Children)
            {
                // A link child is sorted by its link node, which first receives the master's title
                // so it sorts under the name that is shown.
                if (child.IsLink)
                {
                    child.LinkNode.Title = child.GetNode().Title;
                    _childrenNodesToSort.Add(child.LinkNode as NFStructureNode);
                }
                else
                    _childrenNodesToSort.Add(child.GetNode() as NFStructureNode);
            }

            var childrenNodesSorted = _childrenNodesToSort.OrderBy(n => n.Title, StringComparer.InvariantCultureIgnoreCase).ToList();

            List<NFStructureNode> nodesWithChangedSortIndex = new List<NFStructureNode>();
            int sort = 1;

            Dictionary<Guid, Tuple<int, int>> oldNewSortIndexPairs = new Dictionary<Guid, Tuple<int, int>>();

            // Example: titles beta (1), Alpha (2), gamma (3) sort to Alpha, beta, gamma; Alpha
            // goes from 2 to 1 and beta from 1 to 2, while gamma keeps 3 and is left out of the
            // save and the undo map.
            foreach (var n in childrenNodesSorted)
            {
                if (n.SortIndex != sort)
                {
                    oldNewSortIndexPairs.Add(n.Id, new Tuple<int, int>(n.SortIndex, sort));
                    n.SortIndex = sort;
                    n.Modified();
                    nodesWithChangedSortIndex.Add(n);
                }
                sort += 1;
            }

            // When nothing moved, nothing is saved, no undo action is recorded and the node is not
            // refreshed.
            if (nodesWithChangedSortIndex.Any())
            {
                ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Project.Id, nodesWithChangedSortIndex, false, true);

                ProjectStructureViewModel.CommandManager.AddSortNodesAction(MyStructureItemViewModel, Parent, oldNewSortIndexPairs); //undo

                // RootNodes is replaced by a new collection ordered by the new SortIndex values,
                // and OnRefresh then reloads the node, which rebuilds its children.
                _Project.RootNodes = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>(_Project.RootNodes.OrderBy(n => n.SortIndex));
                OnRefresh();

                ChildrenModified = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanSortAscending()
        {
            return Children.Any() && ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// Mirrors OnSortAscending with OrderByDescending; renumbering, save, undo record and
        /// refresh are the same.
        /// </summary>
        public override void OnSortDescending()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            List<NFStructureNode> _childrenNodesToSort = new List<NFStructureNode>();

            foreach (var child in Children)
            {
                if (child.IsLink)
                {
                    child.LinkNode.Title = child.GetNode().Title;
                    _childrenNodesToSort.Add(child.LinkNode as NFStructureNode);
                }
                else
                    _childrenNodesToSort.Add(child.GetNode() as NFStructureNode);
            }

            var childrenNodesSorted = _childrenNodesToSort.OrderByDescending(n => n.Title, StringComparer.InvariantCultureIgnoreCase).ToList();

            List<NFStructureNode> nodesWithChangedSortIndex = new List<NFStructureNode>();
            int sort = 1;

            Dictionary<Guid, Tuple<int, int>> oldNewSortIndexPairs = new Dictionary<Guid, Tuple<int, int>>();

            foreach (var n in childrenNodesSorted)
            {
                if (n.SortIndex != sort)
                {
                    oldNewSortIndexPairs.Add(n.Id, new Tuple<int, int>(n.SortIndex, sort));
                    n.SortIndex = sort;
                    n.Modified();
                    nodesWithChangedSortIndex.Add(n);
                }
                sort += 1;
            }

            if (nodesWithChangedSortIndex.Any())
            {
                ProjectStructureViewModel.RepositoryService.SaveStructureNodes(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Project.Id, nodesWithChangedSortIndex, false, true);

                ProjectStructureViewModel.CommandManager.AddSortNodesAction(MyStructureItemViewModel, Parent, oldNewSortIndexPairs); //undo

                _Project.RootNodes = new System.Collections.ObjectModel.ObservableCollection<NFStructureNode>(_Project.RootNodes.OrderBy(n => n.SortIndex));
                OnRefresh();

                ChildrenModified = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanSortDescending()
        {
            return Children.Any() && ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }


        /// <summary>
        /// Describes an export of this whole project to an Nfx target: engine, repository and
        /// project ids, this project as the single source root, its file store settings and the
        /// repository secret. The wizard itself is opened by whoever handles
        /// NFShowExportWizardEvent.
        /// </summary>
        public override void OnExport()
        {
            var exportDefinition = new NFExportDefinition();

            exportDefinition.EnginePostfix = ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix;
            exportDefinition.RepositoryGuid = ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id;
            exportDefinition.ProjectGuid = ProjectStructureViewModel.MyStructureItemViewModel.Project.Id;
            exportDefinition.ExportTarget = NFExportTarget.Nfx;

            exportDefinition.SourceRootType = NFDomainObjectType.Project;
            exportDefinition.SourceRootGuidList = new List<Guid>() { _Project.Id }; //local project can be saved ad SourceItem!
            exportDefinition.SourceRootTitle = GetNode().Title;

            exportDefinition.FileStoreFilesystem = _Project.FilesInFilesystem;
            exportDefinition.FilesBasePath = _Project.FileWorkspacePath;

            exportDefinition.Secret = ProjectStructureViewModel.RepositoryService.GetSecret(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id);

            ProjectStructureViewModel.EventAggregator.GetEvent<NFShowExportWizardEvent>().Publish(exportDefinition);
        }

        /// <summary>
        /// Export is unavailable under ESTA and in reader mode.
        /// </summary>
        public override bool CanExport()
        {
            if ((NFIntegrationContext.ESTA)) 
                return false;

            return !ProjectStructureViewModel.InfrastructureClientService.ReaderMode;
        }


        /// <summary>
        /// Sets up an import from Nfx into the current repository with CreateNewProject false,
        /// using the repository's project files base path; the wizard runs in the handler of the
        /// published event.
        /// </summary>
        public override void OnImport()
        {
            var importDefinition = new NFImportDefinition();

            importDefinition.EnginePostfix = ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix;
            importDefinition.RepositoryGuid = ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id;
            importDefinition.ProjectFilesBasePath = ProjectStructureViewModel.MyStructureItemViewModel.Repository.ProjectFilesBasePath;

            importDefinition.ImportSource = NFImportSource.Nfx;

            importDefinition.CreateNewProject = false;

            ProjectStructureViewModel.EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(importDefinition);
        }

        /// <summary>
        /// Blocked under any of the EIP, E2A and ESTA contexts; otherwise it follows editability.
        /// </summary>
        public override bool CanImport()
        {
            if ((NFIntegrationContext.EIP) || (NFIntegrationContext.E2A) || NFIntegrationContext.ESTA)
                return false;

            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// The start and end markers bracket everything InheritRelationColumnsDown records as one
        /// edit group in the command manager.
        /// </summary>
        public override void OnInheritDownRelationColumns()
        {
            ProjectStructureViewModel.CommandManager.AddEditGroupStart(MyStructureItemViewModel);
            InheritRelationColumnsDown(_Project.RelationColumns);
            ProjectStructureViewModel.CommandManager.AddEditGroupEnd(MyStructureItemViewModel);
        }

        public override bool CanInheritDownRelationColumns()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }


        /// <summary>
        /// After confirmation, removes relation columns that have no list items while keeping at
        /// least one column. The current annotation is saved and cleared first, and the removals
        /// are bracketed as one edit group.
        /// </summary>
        public override void OnRemoveEmptyRelationColumns()
        {
            if (ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Möchten_Sie_wirklich_alle_leeren_Relationspalten_entfernen_, Strings.NFProjectNodeViewModel_OnRemoveEmptyRelationColumns_Sicherheitsabfrage, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.Yes) == NFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                ProjectStructureViewModel.InfrastructureClientService.SaveCurrentAnnotation(false);
                ProjectStructureViewModel.InfrastructureClientService.CurrentAnnotation = null;

                ProjectStructureViewModel.CommandManager.AddEditGroupStart(MyStructureItemViewModel);

                var empty = new List<NFRelationColumn>();
                foreach (var col in _Project.RelationColumns)
                {
                    if (col.ListItems.Count == 0)
                        empty.Add(col);
                }

                // If every column is empty the first is kept. Example: three columns with no list
                // items lose two; with one filled column, every empty one goes.
                if (empty.Count == _Project.RelationColumns.Count)
                    empty.RemoveAt(0);

                foreach (var col in empty)
                {
                    // Each column leaves the model before the repository delete; a delete action
                    // for undo is recorded only when the delete reports success.
                    _Project.RemoveRelationColumn(col);

                    var deleteSuccessful = ProjectStructureViewModel.RepositoryService.DeleteRelationColumn(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, col.Id);
                    if (deleteSuccessful)
                        ProjectStructureViewModel.CommandManager.AddDeleteAction(ProjectStructureViewModel.MyStructureItemViewModel, col, col.GetParent() as NFNode);
                }

                ProjectStructureViewModel.CommandManager.AddEditGroupEnd(MyStructureItemViewModel);

                // The remaining columns are saved together after the removals, and the project
                // refresh event goes out only when something was removed.
                ProjectStructureViewModel.RepositoryService.SaveRelationColumns(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, _Project.RelationColumns);

                if (empty.Count > 0)
                    ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationViewForProjectRefreshEvent>().Publish(_Project);

                ProjectStructureViewModel.EventAggregator.GetEvent<NFRelationColumnConfigurationChangedEvent>().Publish(this);

                Mouse.OverrideCursor = null;
            }
        }

        public override bool CanRemoveEmptyRelationColumns()
        {
            // Reports true when, on an editable item, some column other than the first has no list
            // items; the first column is not checked.
            if (ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
            {
                foreach (var column in _Project.RelationColumns)
                {
                    if ((column != _Project.RelationColumns.First()) && (column.ListItems.Count == 0))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reload with its defaults selects the node and leaves it collapsed, so the earlier
        /// expansion is put back afterwards. Secondary views are reset, and IsSelected is cleared
        /// and set again so the selection handling runs once more for the reloaded model.
        /// </summary>
        public override void OnRefresh()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var wasExpanded = IsExpanded;

            Reload();
            ProjectStructureViewModel.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

            IsSelected = false;
            IsSelected = true;

            IsExpanded = wasExpanded;

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Refresh is available only while some project structure view model is active.
        /// </summary>
        public override bool CanRefresh()
        {
            return ProjectStructureViewModel.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null;
        }

        /// <summary>
        /// Publishes a properties bag built from the structure item and its project.
        /// </summary>
        public override void OnShowProperties()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            ProjectStructureViewModel.EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Publish(new NFPropertiesBag(ProjectStructureViewModel.MyStructureItemViewModel, ProjectStructureViewModel.MyStructureItemViewModel.Project));
        }

        public override bool CanShowProperties()
        {
            return true;
        }

        /// <summary>
        /// PurgeProject reports whether anything was purged. On true, sync copy infos are rebuilt,
        /// the SqlCe repositories reopened and the node reloaded and reselected before the success
        /// message; on false only the repositories are reopened and the no-maintenance message is
        /// shown. The wait cursor is cleared before either message box.
        /// </summary>
        public override void OnMaintenance()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            if (ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.PurgeProject(new PurgeProjectRequestDto()))
            {
                ProjectStructureViewModel.ProjectController.RecreateSyncCopyInfos(ProjectStructureViewModel.MyStructureItemViewModel);
                ProjectStructureViewModel.RepositoryService.ReOpenSqlCeRepositories(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix);

                Reload();
                ProjectStructureViewModel.EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Publish(null);

                IsSelected = false;
                IsSelected = true;

                Mouse.OverrideCursor = null;

                ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFProjectNodeViewModel_OnMaintenance_Zu_wartende_Elemente_wurden_erkannt_und_erfolgreich_aktualisiert_bzw__bereinigt_, Strings.NFProjectNodeViewModel_OnMaintenance_Projekt_Wartung, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
            }
            else
            {
                ProjectStructureViewModel.RepositoryService.ReOpenSqlCeRepositories(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix);
                Mouse.OverrideCursor = null;
                ProjectStructureViewModel.InfrastructureClientService.ShowMessageBox(Strings.NFProjectNodeViewModel_OnMaintenance_Das_Projekt_besitzt_keine_zu_wartenden_Elemente_, Strings.NFProjectNodeViewModel_OnMaintenance_Projekt_Wartung, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
            }
        }

        public override bool CanMaintenance()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }

        /// <summary>
        /// TagDefinitionsSource holds one of four forms: empty for none, $FROMSETTINGS compared
        /// without case, a project GUID string, or anything else taken as a file path. The dialog
        /// state is preset from it, the dialog is shown, and on OK the choice is written back,
        /// saved and activated.
        /// </summary>
        public override void OnEditTagConfiguration()
        {
            ProjectStructureViewModel.ProjectController.SelectTagDefinitionsOk = false;
            ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.None;
            ProjectStructureViewModel.ProjectController.SelectTagDefinitionsStructureItem = null;
            ProjectStructureViewModel.ProjectController.SelectTagDefinitionsProjectFilename = string.Empty;

            // A null source is normalised to empty so the comparisons below have a value to work
            // on.
            if (Project.TagDefinitionsSource == null)
                Project.TagDefinitionsSource = String.Empty;

            if (Project.TagDefinitionsSource.Equals("$FROMSETTINGS", StringComparison.InvariantCultureIgnoreCase))
            {
                ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.FromSettings;
            }
            else
            {
                Guid TagDefinitionsProjectGuid;
                // A GUID is matched against the project ids of the accessible structure items; one
                // that matches no accessible item presets None.
                if (Guid.TryParse(Project.TagDefinitionsSource, out TagDefinitionsProjectGuid))
                {
                    var infoItem = ProjectStructureViewModel.InfrastructureClientService.AccessibleStructureItems.FirstOrDefault(n => n.Project.Id == TagDefinitionsProjectGuid);
                    if (infoItem != null)
                    {
                        ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.FromRepository;
                        ProjectStructureViewModel.ProjectController.SelectTagDefinitionsStructureItem = infoItem;
                    }
                    else
                        ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.None;
                }
                else
                {
                    // The path is handed to the dialog even when the file does not exist, in which
                    // case None is preset.
                    ProjectStructureViewModel.ProjectController.SelectTagDefinitionsProjectFilename = Project.TagDefinitionsSource;
                    if (ZlpIOHelper.FileExists(Project.TagDefinitionsSource))
                    {
                        ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.FromFilesystem;
                    }
                    else
                        ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.None;
                }
            }

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFSelectTagDefinitionsView2", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.SelectTagDefinitionsOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            // For FromRepository and FromFilesystem an empty dialog result keeps the previous
            // source; the project is still marked modified and saved.
            switch (ProjectStructureViewModel.ProjectController.SelectTagDefinitionsSetting)
            {
                case NFTagDefinitionsSetting.None:
                    Project.TagDefinitionsSource = string.Empty;
                    break;
                case NFTagDefinitionsSetting.FromSettings:
                    Project.TagDefinitionsSource = "$FROMSETTINGS";
                    break;
                case NFTagDefinitionsSetting.FromRepository:
                    if (ProjectStructureViewModel.ProjectController.SelectTagDefinitionsStructureItem != null)
                        Project.TagDefinitionsSource = ProjectStructureViewModel.ProjectController.SelectTagDefinitionsStructureItem.Project.Id.ToString();
                    break;
                case NFTagDefinitionsSetting.FromFilesystem:
                    if (!string.IsNullOrWhiteSpace(ProjectStructureViewModel.ProjectController.SelectTagDefinitionsProjectFilename))
                        Project.TagDefinitionsSource = ProjectStructureViewModel.ProjectController.SelectTagDefinitionsProjectFilename;
                    break;
            }

            Project.Modified();

            ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.SaveProject(new SaveConfiguration());

            // Any cached tag configuration for this project is removed before
            // ActivateTagConfiguration is called with the new source.
            if (ProjectStructureViewModel.InfrastructureClientService.TagConfigurationMap.ContainsKey(Project.Id))
                ProjectStructureViewModel.InfrastructureClientService.TagConfigurationMap.Remove(Project.Id);
            ProjectStructureViewModel.InfrastructureClientService.ActivateTagConfiguration(Project, true);

            Mouse.OverrideCursor = null;
        }

        public override bool CanEditTagConfiguration()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable;
        }


        /// <summary>
        /// Same dialog flow as OnNewSubNode but for one node of the fixed category
        /// _StructureNode_CollectionFolder, with category choice and column inheritance disabled.
        /// The node is created with a null parent argument, given LogicalType 10 as it stands and
        /// one default relation column, then saved through AddChildNode.
        /// </summary>
        public override void OnNewSubNodeCollectionFolder()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewSubNodeCollectionFolder_Neuer_Sammelordner;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_CollectionFolder");
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 10;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            // The collapse and re-expand runs only when the new node is the sole child.
            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            // Unlike OnNewSubNode, the create action is recorded only when AddChildNode returned a
            // view model, and other selections are cleared before the new node is selected.
            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanNewSubNodeCollectionFolder()
        {
            // Requires the LicenseEFileLight flag and a project LogicalType of 1.
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight && ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1;
        }


        /// <summary>
        /// Follows OnNewSubNodeCollectionFolder with category _StructureNode_EFile and LogicalType
        /// 11.
        /// </summary>
        public override void OnNewSubNodeEFile()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewSubNodeEFile_Neue_Akte___Neues_Aktenzeichen;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_EFile");
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 11;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Outside EIP and E2A, an editable item with LicenseManager6 qualifies for any
        /// LogicalType; without it, LicenseEFileLight and a LogicalType of 0 or 1 are needed.
        /// </summary>
        public override bool CanNewSubNodeEFile()
        {
            if ((NFIntegrationContext.EIP) || (NFIntegrationContext.E2A))
                return false;

            if (ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseManager6)
                return true; 
           
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight && ((ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1) || (ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 0));
        }


        /// <summary>
        /// Follows the same pattern with category _StructureNode_Documents and LogicalType 12.
        /// </summary>
        public override void OnNewSubNodeDocuments()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewSubNodeDocuments_Neuer_Dokumentordner;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_Documents");
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 12;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanNewSubNodeDocuments()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight && ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 1;
        }


        /// <summary>
        /// Same pattern with category _StructureNode_PropertyClass and LogicalType 14;
        /// CanNewSubNodePropertyClass requires a project LogicalType of 2.
        /// </summary>
        public override void OnNewSubNodePropertyClass()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewSubNodePropertyClass_Neue_Schlagwortklasse;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_PropertyClass");
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 14;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanNewSubNodePropertyClass()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.InfrastructureClientService.LicenseEFileLight && ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 2;
        }


        /// <summary>
        /// Creates a template set node and then two children under it: a first-sheet node titled
        /// Deckblatt and a document template node titled Dokumentvorlage, each with a default
        /// column, one annotation and its own create action when added.
        /// </summary>
        public override void OnNewSubNodeTemplateSet()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewTemplateSet;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            var angesprochenerSammelknoten = "_StructureNode_TemplateSet";

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, angesprochenerSammelknoten);
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 51;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);

                // The children are built only when the set's view model exists, and are added
                // through that view model's AddChildNode, not through this project node.
                var deckblattKnoten = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_TemplateFirstSheet");
                deckblattKnoten.Title = "Deckblatt";
                deckblattKnoten.LogicalType = 53;
                deckblattKnoten.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

                // Annotation LogicalType values are assigned as they stand.
                var deckblattAnnotation = NFAnnotation.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id);
                deckblattAnnotation.LogicalType = 1;
                deckblattKnoten.AddAnnotation(deckblattAnnotation);

                var deckblattKnotenSubInfoItem = newNodeViewModel.AddChildNode(deckblattKnoten, false, false, true, null, true, true);
                if (deckblattKnotenSubInfoItem != null)
                {
                    ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, deckblattKnoten, newModel);
                }

                var dokumentKnoten = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, "_StructureNode_TemplateDocument");
                dokumentKnoten.Title = "Dokumentvorlage";
                dokumentKnoten.LogicalType = 52;
                dokumentKnoten.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

                var dokumentAnnotation = NFAnnotation.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id);
                dokumentAnnotation.LogicalType = 1;

                // The document template text comes from a fixed file under the common documents
                // folder; if the file is missing, ContentText is not set here.
                var docTemplatePath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Elvobex\Vorlagen\Export", Strings.ExportDocumentTemplateFilename);
                if (ZlpIOHelper.FileExists(docTemplatePath))
                {
                    dokumentAnnotation.ContentText = ZlpIOHelper.ReadAllText(docTemplatePath);
                }

                dokumentKnoten.AddAnnotation(dokumentAnnotation);

                var dokumentKnotenSubInfoItem = newNodeViewModel.AddChildNode(dokumentKnoten, false, false, true, null, true, true);
                if (dokumentKnotenSubInfoItem != null)
                {
                    ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, dokumentKnoten, newModel);
                }

                // The set node is collapsed and re-expanded so its two new children show, then
                // selected.
                newNodeViewModel.IsExpanded = false;
                newNodeViewModel.IsExpanded = true;

                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Both template commands need only an editable item and a project LogicalType of 5, with
        /// no licence flag.
        /// </summary>
        public override bool CanNewSubNodeTemplateSet()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 5;
        }


        /// <summary>
        /// Creates one text editor template node, category _StructureNode_TemplateTextEditor and
        /// LogicalType 50, whose annotation is filled from a fixed template file under the common
        /// documents folder when that file exists.
        /// </summary>
        public override void OnNewSubNodeTextEditorTemplate()
        {
            ProjectStructureViewModel.ProjectController.NewNodeAsSubNode = true;
            ProjectStructureViewModel.ProjectController.NewNodeWindowTitle = Strings.NFProjectNodeViewModel_OnNewTextEditorTemplate;
            ProjectStructureViewModel.ProjectController.NewNodeCanInheritRelationColumns = false;
            ProjectStructureViewModel.ProjectController.NewNodeCategorySelectionEnabled = false;

            ProjectStructureViewModel.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewStructureNodeView", UriKind.Relative));
            if (!ProjectStructureViewModel.ProjectController.NewNodeOk)
                return;

            Mouse.OverrideCursor = Cursors.Wait;

            var angesprochenerSammelknoten = "_StructureNode_TemplateTextEditor";

            IsExpanded = true;
            var newModel = ProjectStructureViewModel.MyStructureItemViewModel.ProjectManager.AddNewStructureNodeAsync(null, angesprochenerSammelknoten);
            newModel.Title = ProjectStructureViewModel.ProjectController.NewNodeTitle;
            newModel.LogicalType = 50;

            newModel.AddRelationColumn(NFRelationColumn.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Default));

            var textEditorTemplateAnnotation = NFAnnotation.GetInstance(ProjectStructureViewModel.MyStructureItemViewModel.Project.Id);
            textEditorTemplateAnnotation.LogicalType = 0;

            var docTemplatePath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Elvobex\Vorlagen\Export", Strings.StandardTextEditorTemplateFilename);
            if (ZlpIOHelper.FileExists(docTemplatePath))
            {
                textEditorTemplateAnnotation.ContentText = ZlpIOHelper.ReadAllText(docTemplatePath);
            }

            newModel.AddAnnotation(textEditorTemplateAnnotation);

            var newNodeViewModel = AddChildNode(newModel, false, false, true, null, true, true);

            if (IsExpanded && (Children.Count == 1))
            {
                IsExpanded = false;
                IsExpanded = true;
            }

            if (newNodeViewModel != null)
            {
                ProjectStructureViewModel.UnselectAll();
                ProjectStructureViewModel.CommandManager.AddCreateAction(ProjectStructureViewModel.MyStructureItemViewModel, newModel, _Project);
                newNodeViewModel.IsSelected = true;
            }

            Mouse.OverrideCursor = null;
        }

        public override bool CanNewSubNodeTextEditorTemplate()
        {
            return ProjectStructureViewModel.MyStructureItemViewModel.IsEditable && ProjectStructureViewModel.MyStructureItemViewModel.Project.LogicalType == 5;
        }

        #endregion overrides
    }
}
