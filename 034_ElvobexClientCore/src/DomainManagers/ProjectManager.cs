/*
 * Keeps an in-memory tree of structure nodes for one project in step with a data store reached
 * through the aggregate service, with the mapper and aggregate taken from the SimpleInjector
 * container at construction. LoadProject has to run first: it fetches the tree, maps it to the
 * domain model, hooks change handlers and fills the flat node dictionary that most lookups read,
 * and nearly every other member dereferences _projectModel. Edits reach the store along two paths:
 * a property change on a tracked node saves that node at once through
 * StructureNodePropertyChanged, while sort-index shifts are queued in _updatedStructureNodes and
 * written in one batch by SaveUpdatedNodes. Insert, copy, move, ensure and reload methods keep the
 * dictionary, the Children collections and the SortIndex values consistent with one another.
 */
using AutoMapper;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DataServices;
using Elvobex.Common;
using Elvobex.Core;
using Elvobex.Tools;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using NF = Elvobex.Common;

namespace Elvobex.Client.Core.DomainManagers
{
    public class ProjectManager
    {
        public IRepositoryManager ProjectTreeManager;
        private readonly IMapper _mapper;
        private readonly IProjectTreeDataStoreServiceAggregate _projectTreeDataStoreServiceAggregate;
        private NF.NFProject _projectModel;
        /// <summary>
        /// Keyed by project id and filled by LoadProject through TryAdd, so an existing entry is
        /// never overwritten and a later Reload leaves the configuration of the first load in
        /// place.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, LoadConfiguration> _domainObjectLoadedStates = new ConcurrentDictionary<Guid, LoadConfiguration>();
        /// <summary>
        /// Flat index of every tracked node, roots and descendants alike; the Find, Get and Ensure
        /// methods search here rather than walking the tree, so a node missing from this dictionary
        /// is invisible to them even if it sits in some Children collection.
        /// </summary>
        private ConcurrentDictionary<Guid, NF.NFStructureNode> _structureNodes = new ConcurrentDictionary<Guid, NF.NFStructureNode>();
        /// <summary>
        /// Nodes whose SortIndex was shifted and still have to be written; TryAdd ignores a node
        /// that is already queued, and the queue is emptied only after a successful
        /// SaveUpdatedNodes.
        /// </summary>
        private ConcurrentDictionary<Guid, NF.NFStructureNode> _updatedStructureNodes = new ConcurrentDictionary<Guid, NF.NFStructureNode>();
        /// <summary>
        /// Link records per copied node id, naming the source node and the kind of link; TryAdd
        /// means a second record for the same id is dropped.
        /// </summary>
        private ConcurrentDictionary<Guid, IList<LinkInfo>> MasterLinkMap = new ConcurrentDictionary<Guid, IList<LinkInfo>>();

        public ProjectManager(string enginePostfix)
        {
            // Both dependencies are resolved from the static container, so it must already hold
            // registrations for IMapper and the aggregate, or GetInstance throws and no manager is
            // created.
            _mapper = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<IMapper>();
            _projectTreeDataStoreServiceAggregate = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<IProjectTreeDataStoreServiceAggregate>();
            EnginePostfix = enginePostfix;
        }

        /// <summary>
        /// Reads _projectModel directly, so it throws until LoadProject has set the model.
        /// </summary>
        public Guid ProjectId => _projectModel.Id;
        public Guid RepositoryId { get; private set; }
        public List<NF.NFStructureNode> GetNodes()
        {
            // Returns a snapshot copy, so callers can iterate it while the dictionary changes; the
            // order of the entries is not defined.
            List<NF.NFStructureNode> list = new List<NF.NFStructureNode>();
            foreach (var kvp in _structureNodes) list.Add(kvp.Value);
            return list;
        }

        public NF.NFProject ProjectModel
        {
            get => _projectModel;
            set => _projectModel = value;
        }

        public string EnginePostfix { get; private set; }

        /// <summary>
        /// Runs synchronously: it creates the node, registers it in the dictionary, attaches it as
        /// a child or a root, and shifts the SortIndex of existing nodes so indices stay 1-based
        /// and gap-free. Shifted nodes are only queued in _updatedStructureNodes; nothing is
        /// written here, so the queue waits for the next SaveUpdatedNodes call, which MoveNode
        /// makes.
        /// </summary>
        public NFStructureNode AddNewStructureNodeAsync(NFNode parentOrSibling, string category, bool asSibling = false, bool autoDateTime = true, bool newChildAsFirst = false)
        {
            // A null, empty or whitespace category falls back to the standard category.
            category = (!string.IsNullOrWhiteSpace(category)) ? category : "StructureNode_Standard";
            var structureNode = NF.NFStructureNode.GetInstance(_projectModel.Id);
            // The node is tracked before it is attached to any parent, so lookups by its id
            // already succeed during the rest of this method.
            _structureNodes.TryAdd(structureNode.Id, structureNode);
            structureNode.Title = "Neuer Strukturpunkt";
            structureNode.Category = (!string.IsNullOrWhiteSpace(category)) ? category : "StructureNode_Standard";
            structureNode.MyRepositoryId = _projectModel.MyRepositoryId;
            structureNode.MyProjectId = _projectModel.Id;

            var parent = parentOrSibling;
            // In sibling mode the new node goes under the sibling's parent; GetParentNode returns
            // the project itself for root nodes and the tracked structure node otherwise.
            if (asSibling)
            {
                parent = GetParentNode(parentOrSibling) as NFNode;
            }

            // Starts as an empty collection, so when the parent is neither a structure node nor
            // the project (for example null) the loops below do nothing.
            var targetChildren = new System.Collections.ObjectModel.ObservableCollection<NF.NFStructureNode>();
            switch (parent)
            {
                case NF.NFStructureNode node:
                    targetChildren = node.Children;
                    break;
                case NF.NFProject project:
                    targetChildren = project.RootNodes;
                    break;
            }

            // Sibling mode places the node right after parentOrSibling. Example: siblings with
            // indices 1, 2 and 3, insert after the one at 2: the new node gets 3 and the old node
            // at 3 moves to 4, while the nodes at 1 and 2 keep their values.
            if (asSibling)
            {
                // Resolves the same parent as above, so this sibling collection is the same one
                // targetChildren points to whenever the parent is a structure node or the project.
                var parentNode = GetParentNode(parentOrSibling);
                var siblings = new System.Collections.ObjectModel.ObservableCollection<NF.NFStructureNode>();
                switch (parentNode)
                {
                    case NF.NFStructureNode node:
                        siblings = node.Children;
                        break;
                    case NF.NFProject project:
                        siblings = project.RootNodes;
                        break;
                }
                foreach (var sibling in siblings)
                {
                    // Reference comparison picks out the exact sibling instance that was passed
                    // in.
                    if (sibling == parentOrSibling)
                    {
                        structureNode.SortIndex = sibling.SortIndex + 1;
                    }
                    else if (sibling.SortIndex > parentOrSibling.SortIndex)
                    {
                        sibling.SortIndex++;
                    }
                }
            }
            else if (newChildAsFirst)
            {
                // First-child mode: every existing child moves down one. Example: children at 1
                // and 2 end at 2 and 3, and the new node takes 1.
                structureNode.SortIndex = 1;
                foreach (var exChild in targetChildren)
                {
                    exChild.SortIndex++;
                }
            }
            else if (parent != null) // create as last child (without a parent SortIndex stays 0: the tree's AddChildNode appends it)
            {
                // Last-child mode: with three existing children the new node gets index 4, so no
                // existing index changes.
                structureNode.SortIndex = targetChildren.Count() + 1;
            }

            // Queues every existing child whose index now equals or exceeds the new node's index;
            // in the sibling example above only the old node now at 4 qualifies, in first-child
            // mode all children do, and in last-child mode none do. The new node is not in the
            // collection yet and is never queued here.
            foreach (var exChildUpd in targetChildren)
            {
                if (exChildUpd.SortIndex >= structureNode.SortIndex)
                {
                    _updatedStructureNodes.TryAdd(exChildUpd.Id, exChildUpd);
                }
            }

            // Attaching happens after all indices are settled, so the insert call sees the final
            // SortIndex of the new node.
            switch (parent)
            {
                case NF.NFProject project:
                    project.AddRootNode(structureNode);
                    break;
                case NF.NFStructureNode node:
                    // Both the parent id and the parent reference are set, because
                    // GetStructureNodeChildren and EnsureAddedAsChildAtParent find children by
                    // StructureNodeParentId.
                    structureNode.StructureNodeParentId = parent.Id;
                    structureNode.StructureNodeParent = node;
                    node.AddChild(structureNode);
                    break;
            }

            return structureNode;
        }

        public IProjectTreeDataStoreServiceAggregate ProjectTreeDataStoreServiceAggregate => _projectTreeDataStoreServiceAggregate;

        /// <summary>
        /// Writes the queued sort-index changes in one store call; an empty queue causes no call at
        /// all.
        /// </summary>
        private void SaveUpdatedNodes()
        {
            if (!_updatedStructureNodes.Any())
            {
                return;
            }

            // Takes a list snapshot of the queue so the store receives a stable collection.
            var structureNodeList = _updatedStructureNodes.Select(n => n.Value).ToList();
            _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.SaveStructureNodes(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.MyProjectId, structureNodeList);
            // Clear runs only after the save returns, so if the store call throws the queued nodes
            // stay queued for the next attempt.
            _updatedStructureNodes.Clear();
        }

        /// <summary>
        /// Passes the request straight to the store service with this project's repository and id;
        /// the conversion is done there.
        /// </summary>
        public NFListItem ConvertStructureNodeToListItem(Guid structureNodeId, NFStructureNode parentStructureNode, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = default)
        {
            return _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.ConvertStructureNodeToListItem(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.Id, structureNodeId, parentStructureNode, saveConfiguration, cancellationToken);
        }

        /// <summary>
        /// Returns the other nodes that share a link target. A link node is first resolved to the
        /// id it points to. Example: B and C link to master A; for B the search runs on A and
        /// returns C, with B excluded; for A it returns B and C.
        /// </summary>
        public IList<NF.NFStructureNode> FindLinkedNodes(Guid nodeId)
        {
            var node = FindStructureNodeById(nodeId);
            if (node != null && node.IsLink)
            {
                nodeId = node.LinkedToId;
            }
            // For an id that is not tracked, node is null and the exclusion compares against null,
            // so every node whose LinkedToId equals the given id is returned.
            return _structureNodes.Where(s => s.Value.LinkedToId == nodeId && s.Value.Id != node?.Id).Select(v => v.Value).ToList();
        }

        /// <summary>
        /// Has the store copy the source under the target, then loads the copy back, maps it,
        /// tracks its whole subtree and attaches it at the requested position. Returns null for a
        /// null or link source, an unknown target, or a copy result with an empty CopyId.
        /// </summary>
        public NFStructureNode CopyStructureNode(NFNode sourceNode, Guid targetNodeId, CopyConfiguration copyConfiguration, CancellationToken cancellationToken = default)
        {
            if (sourceNode == null || sourceNode.IsLink)
            {
                return null;
            }

            var targetNode = this.FindNodeById(targetNodeId);
            if (targetNode == null)
            {
                return null;
            }
            // The source's own repository and project ids are passed, so the source may belong to
            // another project; the copy always lands in this project.
            var copyOpResult = _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.CopyStructureNode(EnginePostfix, sourceNode.MyRepositoryId, sourceNode.MyProjectId, sourceNode.Id, _projectModel.MyRepositoryId, _projectModel.Id, targetNode, copyConfiguration, cancellationToken);
            if (copyOpResult.CopyId == Guid.Empty)
            {
                return null;
            }

            var loadConfig = new LoadConfiguration()
            {
                WithAnnotations = true,
                WithAttachments = true,
                WithStructureNodes = true,
            };
            // Except for link operations, the reload asks for depth -1, the same value LoadProject
            // sets when it loads the whole tree.
            if (copyConfiguration.Operation != MELTETIX.Common.Infrastructure.CutCopyPasteOperation.Link)
            {
                loadConfig.WithDepth = -1;
            }
            var sn = _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.GetStructureNode(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.Id, copyOpResult.CopyId, loadConfig, cancellationToken);
            var n = _mapper.Map<NFStructureNode>(sn);
            n.MyRepositoryId = _projectModel.MyRepositoryId;
            n.MyProjectId = ProjectModel.Id;
            // SetEventsAndAddToDictionary hooks the handler and registers only the descendants,
            // which is why the copy itself is added on the next line; the extra AddStructureNodes
            // pass is harmless because TryAdd skips known ids and the handler is unsubscribed
            // before it is subscribed.
            SetEventsAndAddToDictionary(n);
            _structureNodes.TryAdd(n.Id, n);
            if (n.Children != null && n.Children.Count > 0)
            {
                AddStructureNodes(n.Children);
            }

            // A link copy takes the source title, is marked Loaded (one of the two states in which
            // StructureNodePropertyChanged saves changes) and records the source as its link
            // target and as a LinkRoot entry.
            if (copyConfiguration.Operation == MELTETIX.Common.Infrastructure.CutCopyPasteOperation.Link)
            {
                n.Title = sourceNode.Title;
                n.State = NF.NFEntityState.Loaded;
                n.LinkedToId = sourceNode.Id;
                MasterLinkMap.TryAdd(n.Id, new List<LinkInfo>() {
                    new LinkInfo() {
                        OriginalNodeId = sourceNode.Id,
                        LinkType = LinkType.LinkRoot
                    }
                });
            }
            // A hyperlink copy keeps its own title and link target and only gets a HyperLink
            // record.
            if (copyConfiguration.Operation == MELTETIX.Common.Infrastructure.CutCopyPasteOperation.Hyperlink)
            {
                MasterLinkMap.TryAdd(n.Id, new List<LinkInfo>() {
                    new LinkInfo() {
                        OriginalNodeId = sourceNode.Id,
                        LinkType = LinkType.HyperLink
                    }
                });
            }

            // NewSortIndex is 1-based and is lowered by one for the insert call, so NewSortIndex 3
            // passes 2.
            switch (targetNode)
            {
                case NF.NFProject project:
                    _projectModel.AddRootNode(n, copyConfiguration.NewSortIndex - 1);
                    break;
                case NF.NFStructureNode node:
                    node.AddChild(n, copyConfiguration.NewSortIndex - 1);
                    break;
            }

            return n;
        }

        /// <summary>
        /// Tracks a node built elsewhere together with its whole subtree and hooks the change
        /// handler; unlike EnsureNode it does not attach the node to a parent.
        /// </summary>
        public void AddExistingStructureNode(NFStructureNode node)
        {
            SetEventsAndAddToDictionary(node);
            _structureNodes.TryAdd(node.Id, node);
            if (node.Children != null && node.Children.Count > 0)
            {
                AddStructureNodes(node.Children);
            }
        }

        /// <summary>
        /// Walks the subtree depth first, registering and hooking each child; recursion depth
        /// equals the depth of the subtree.
        /// </summary>
        private void AddStructureNodes(System.Collections.ObjectModel.ObservableCollection<NFStructureNode> children)
        {
            foreach (var child in children)
            {
                SetEventsAndAddToDictionary(child);
                _structureNodes.TryAdd(child.Id, child);
                if (child.Children != null && child.Children.Count > 0)
                {
                    AddStructureNodes(child.Children);
                }
            }
        }

        /// <summary>
        /// Mirrors the children of the source node under the target node as new nodes, recursing
        /// for each level; both ids are resolved through the dictionary, and each new node gets a
        /// LinkChild record that points back to the child it mirrors.
        /// </summary>
        private void CreateChildrenCopies(Guid sourceId, Guid targetId)
        {
            var sourceNode = this.FindStructureNodeById(sourceId);
            var targetNode = this.FindStructureNodeById(targetId);

            if (sourceNode.Children.Count == 0)
                return;

            foreach (NF.NFStructureNode child in sourceNode.Children)
            {
                NF.NFStructureNode nfChildStructureNodeModel = NF.NFStructureNode.GetInstance(this._projectModel.Id);
                // The title is built from the original child's id, not its title.
                nfChildStructureNodeModel.Title = "Copy of " + child.Id;
                nfChildStructureNodeModel.Category = child.Category;
                nfChildStructureNodeModel.MyRepositoryId = _projectModel.MyRepositoryId;
                nfChildStructureNodeModel.MyProjectId = _projectModel.Id;
                nfChildStructureNodeModel.ProjectId = _projectModel.Id;
                SetEventsAndAddToDictionary(nfChildStructureNodeModel);
                targetNode.Children.Add(nfChildStructureNodeModel);
                this.MasterLinkMap.TryAdd(nfChildStructureNodeModel.Id, new List<LinkInfo>() { new LinkInfo() {
                                OriginalNodeId = child.Id,
                                LinkType = LinkType.LinkChild
                    }
                });
                CreateChildrenCopies(child.Id, nfChildStructureNodeModel.Id);
            }
        }


        /// <summary>
        /// The node leaves the dictionary first and is disposed before the store delete runs; for
        /// an id that is not tracked no store call is made and a NoSuccess result with a freshly
        /// generated id is returned.
        /// </summary>
        public DeleteOperationResult DeleteStructureNode(Guid id, SaveConfiguration saveConfiguration = default(SaveConfiguration), CancellationToken cancellationToken = default(CancellationToken))
        {
            _structureNodes.TryRemove(id, out NFStructureNode snNode);
            if (snNode != null)
            {
                snNode.Dispose();
                return _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.DeleteStructureNode(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.Id, id, saveConfiguration, cancellationToken);
            }
            else
            {
                return new DeleteOperationResult(MELTETIX.Common.Infrastructure.DeleteResultType.NoSuccess, Guid.NewGuid());
            }
        }

        /// <summary>
        /// Tracked structure nodes are checked before the project id; an id matching neither yields
        /// null.
        /// </summary>
        public NF.NFNode FindNodeById(Guid nodeId)
        {
            var structureNode = FindStructureNodeById(nodeId);
            if (structureNode != null)
            {
                return structureNode;
            }
            else if (nodeId == _projectModel.Id)
            {
                return _projectModel;
            }
            else
            {
                return null;
            }
        }

        public NF.NFStructureNode FindStructureNodeById(Guid structureNodeId)
        {
            // Scans every entry; keys are unique, so at most one pair matches and an unknown id
            // yields the default pair, whose Value is null.
            return _structureNodes.SingleOrDefault(n => n.Key == structureNodeId).Value;
        }

        /// <summary>
        /// Matches case-insensitively against the trimmed stored title while the argument is used
        /// as given. The root-only search follows RootNodes order; the full search follows
        /// dictionary order, which is not defined, so with duplicate titles the node returned is
        /// not fixed.
        /// </summary>
        public NF.NFStructureNode FindStructureNodeByTitle(string nodeTitle, bool onlyRootNodes = false)
        {
            if (onlyRootNodes)
            {
                return _projectModel.RootNodes.FirstOrDefault(n => string.Equals(n.Title.Trim(), nodeTitle, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                return _structureNodes.Values.FirstOrDefault(n => string.Equals(n.Title.Trim(), nodeTitle, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// The lookup of link ids is done entirely by the store service.
        /// </summary>
        public IList<Guid> GetStructureNodeLinkIds(Guid structureNodeId)
        {
            return _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.GetStructureNodeLinkIds(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.MyProjectId, structureNodeId);
        }

        /// <summary>
        /// Appends this item's id to the list-item stream and its tag ids to the tag stream, then
        /// recurses into child items, so ids appear depth first.
        /// </summary>
        private void GetListItemHash(NF.NFListItem lItem, StringBuilder sbListItem, StringBuilder sbTags)
        {
            sbListItem.Append(lItem.Id);
            foreach (var tag in lItem.Tags)
            {
                sbTags.Append(tag.Id);
            }
            foreach (var child in lItem.Children)
            {
                GetListItemHash(child, sbListItem, sbTags);
            }
        }

        /// <summary>
        /// Adds the column id and its tag ids, then the ids of every list item in the column with
        /// their nested children.
        /// </summary>
        private void GetRelColHash(NF.NFRelationColumn rCol, StringBuilder sbRelCol, StringBuilder sbListItem, StringBuilder sbTags)
        {
            sbRelCol.Append(rCol.Id);
            foreach (var tag in rCol.Tags)
            {
                sbTags.Append(tag.Id);
            }

            foreach (var lItem in rCol.ListItems)
            {
                GetListItemHash(lItem, sbListItem, sbTags);
            }
        }

        /// <summary>
        /// Order per node is its id, its tags, its child nodes recursively, then its relation
        /// columns. Example: root R with child C means C's relation columns are appended before
        /// R's.
        /// </summary>
        private void GetStructureNodeHash(NF.NFStructureNode sn, StringBuilder sbStructItem, StringBuilder sbRelCol, StringBuilder sbListItem, StringBuilder sbTags)
        {
            sbStructItem.Append(sn.Id);
            foreach (var tag in sn.Tags)
            {
                sbTags.Append(tag.Id);
            }
            foreach (var child in sn.Children)
            {
                GetStructureNodeHash(child, sbStructItem, sbRelCol, sbListItem, sbTags);
            }
            foreach (var relCol in sn.RelationColumns)
            {
                GetRelColHash(relCol, sbRelCol, sbListItem, sbTags);
            }
        }

        /// <summary>
        /// Builds a fingerprint of the loaded DTO from four id streams (nodes, relation columns,
        /// list items, tags) collected by one depth-first walk over the root nodes.
        /// </summary>
        private string HashResultOfDto(NF.NFProject project)
        {
            var sbStructItem = new StringBuilder();
            var sbRelCol = new StringBuilder();
            var sbListItem = new StringBuilder();
            var sbTags = new StringBuilder();
            foreach (var sn in project.RootNodes)
            {
                GetStructureNodeHash(sn, sbStructItem, sbRelCol, sbListItem, sbTags);
            }
            // string.GetHashCode is not guaranteed to be stable across processes or runtimes, so
            // the fingerprint is only comparable within one run.
            var h1 = sbStructItem.ToString().GetHashCode();
            var h2 = sbRelCol.ToString().GetHashCode();
            var h3 = sbListItem.ToString().GetHashCode();
            var h4 = sbTags.ToString().GetHashCode();
            // The four hashes are joined as decimal text without separators; hashes 12, -3, 45 and
            // 6 give "12-3456".
            return h1.ToString() + h2.ToString() + h3.ToString() + h4.ToString();
        }

        /// <summary>
        /// Always loads the full tree: WithStructureNodes and WithDepth are overwritten on the
        /// given configuration whatever the caller set. Returns null if the store finds no project,
        /// in which case RepositoryId has already been updated but the model is unchanged.
        /// </summary>
        public ProjectManager LoadProject(Guid projectGuid, Guid repositoryId, LoadConfiguration loadConfiguration = default(LoadConfiguration), CancellationToken cancellationToken = default(CancellationToken))
        {
            RepositoryId = repositoryId;
            loadConfiguration.WithStructureNodes = true;
            loadConfiguration.WithDepth = -1;
            var project = _projectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.GetProject(EnginePostfix, repositoryId, projectGuid, loadConfiguration, cancellationToken);
            if (project == null)
            {
                return null;
            }
            var hashResult = HashResultOfDto(project);
            // A new model instance replaces any previous one, and the nodes tracked from here on
            // are the mapped instances, not the DTO nodes.
            _projectModel = _mapper.Map<NFProject>(project);
            _projectModel.MyRepositoryId = repositoryId;
            _domainObjectLoadedStates.TryAdd(projectGuid, loadConfiguration);
            _projectModel.BeforePropertyChanged += ProjectModelBeforePropertyChanged;
            // Fills the dictionary with the root nodes and all their descendants and hooks their
            // change handlers.
            SetEventsAndBuildDictionary();
            return this;
        }

        public bool PurgeProject(Elvobex.Core.Dto.PurgeProjectRequestDto purgeProjectRequestDto, CancellationToken cancellationToken = default)
        {
            return _projectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.PurgeProject(EnginePostfix, _projectModel.MyRepositoryId, _projectModel.Id, purgeProjectRequestDto, cancellationToken);
        }

        /// <summary>
        /// Clearing first matters because the dictionary adds with TryAdd; without it the instances
        /// from the old tree would stay tracked under the same ids instead of the freshly loaded
        /// ones.
        /// </summary>
        public ProjectManager Reload(LoadConfiguration loadConfig, CancellationToken cancellationToken = default(CancellationToken))
        {
            _structureNodes.Clear();
            return LoadProject(_projectModel.Id, this.ProjectModel.MyRepositoryId, loadConfig, cancellationToken);
        }

        /// <summary>
        /// Saves the current model through the store service using the model's repository id.
        /// </summary>
        public NFSaveResult SaveProject(SaveConfiguration saveConfiguration = default(SaveConfiguration), CancellationToken cancellationToken = default(CancellationToken))
        {
            return _projectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.SaveProject(EnginePostfix, _projectModel.MyRepositoryId, _projectModel, saveConfiguration, cancellationToken);
        }

        /// <summary>
        /// Adds to the dictionary without clearing it, stamping project and repository ids on each
        /// root node before registering it and its subtree.
        /// </summary>
        public void SetEventsAndBuildDictionary()
        {
            foreach (var rootNode in _projectModel.RootNodes)
            {
                rootNode.MyProjectId = _projectModel.Id;
                rootNode.MyRepositoryId = _projectModel.MyRepositoryId;
                _structureNodes.TryAdd(rootNode.Id, rootNode);
                SetEventsAndAddToDictionary(rootNode);
            }
        }

        /// <summary>
        /// Unsubscribing before subscribing leaves exactly one handler even when a node passes
        /// through here several times. Only the children are added to the dictionary and stamped
        /// with project and repository ids; callers add the node itself.
        /// </summary>
        public void SetEventsAndAddToDictionary(NF.NFStructureNode nodeModel)
        {
            nodeModel.PropertyChanged -= StructureNodePropertyChanged;
            nodeModel.PropertyChanged += StructureNodePropertyChanged;
            if (nodeModel.Children.Count == 0)
            {
                return;
            }
            foreach (var child in nodeModel.Children)
            {
                child.MyProjectId = _projectModel.Id;
                child.MyRepositoryId = _projectModel.MyRepositoryId;
                _structureNodes.TryAdd(child.Id, child);
                SetEventsAndAddToDictionary(child);
            }
        }

        /// <summary>
        /// Calls SaveProject for the changed project on every property change except the three
        /// names in the list, so changes to those names never cause a save.
        /// </summary>
        private void ProjectModelBeforePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var changeableProperties = new List<string>();
            changeableProperties.Add("UpdatedBy");
            changeableProperties.Add("UpdatedOn");
            changeableProperties.Add("UpdatedAt");

            var n = sender as NF.NFProject;
            if (changeableProperties.Contains(e.PropertyName))
            {
                return;
            }
            _projectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.SaveProject(this.EnginePostfix, _projectModel.MyRepositoryId, n);
        }

        /// <summary>
        /// Writes a single tracked node to the store whenever one of its properties changes.
        /// </summary>
        private void StructureNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var structureNode = sender as NF.NFStructureNode;
            // Only nodes in state Unchanged or Loaded are saved from here; any other state skips
            // the save.
            if (structureNode.State != NF.NFEntityState.Unchanged && structureNode.State != NF.NFEntityState.Loaded)
            {
                return;
            }
            // Changes to NeedsFulltextIndexUpdate never cause a save.
            if (e.PropertyName == nameof(NFStructureNode.NeedsFulltextIndexUpdate))
            {
                return;
            }

            var linkedNodes = new List<NF.NFNode>();
            // For a sync group member, every tracked node with an equal SyncGroup, the sender
            // included, is handed to the store with the save.
            if (structureNode.IsSyncGroupMember)
            {
                linkedNodes = _structureNodes.Values.Where(n => n.SyncGroup.Equals(structureNode.SyncGroup)).Select(n => (NFNode)n).ToList();
            }
            // Shallow save (DeepSave false) with no cancellation token.
            _projectTreeDataStoreServiceAggregate.StructureNodeModelDataStoreService.SaveStructureNode(this.EnginePostfix, _projectModel.MyRepositoryId, _projectModel.Id, structureNode, new SaveConfiguration() { DeepSave = false }, default(CancellationToken), linkedNodes);
        }

        /// <summary>
        /// Finds the child with a given SortIndex. Among root nodes a miss yields null; among a
        /// structure node's children a miss renumbers all children 1..n in collection order and
        /// searches again, which throws when the index lies outside 1..n. Example: children at 1, 3
        /// and 4 asked for 2 become 1, 2 and 3 and the second child is returned.
        /// </summary>
        public NFStructureNode FindStructureNodeByIndex(NFNode parent, int index)
        {
            if (parent is NFProject project)
            {
                return project.RootNodes.FirstOrDefault(n => n.SortIndex == index);
            }

            var node = (parent as NFStructureNode).Children.FirstOrDefault(n => n.SortIndex == index);

            if (node == null)
            {
                var i = 1;
                foreach (var child in (parent as NFStructureNode).Children)
                {
                    child.SortIndex = i++;
                }
                node = (parent as NFStructureNode).Children.First(n => n.SortIndex == index);
            }

            return node;
        }

        /// <summary>
        /// Reorders the root collection or the node's Children so their order follows SortIndex.
        /// </summary>
        public void SortByIndex(NFNode parent)
        {
            if (parent is NFProject project)
            {
                ReorderBySortIndex(project.RootNodes);
            }
            else
            {
                ReorderBySortIndex((parent as NFStructureNode).Children);
            }
        }

        /// <summary>
        /// Moves items in place instead of rebuilding, so the collection keeps its identity and
        /// raises move notifications. Example: A at 2, B at 1, C at 3 sorts to B, A, C; B is moved
        /// from position 1 to 0 and the rest are already in place. OrderBy is stable, so equal
        /// indices keep their relative order.
        /// </summary>
        private static void ReorderBySortIndex(System.Collections.ObjectModel.ObservableCollection<NFStructureNode> items)
        {
            var sorted = items.OrderBy(n => n.SortIndex).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var current = items.IndexOf(sorted[i]);
                if (current != i)
                {
                    items.Move(current, i);
                }
            }
        }

        /// <summary>
        /// Swaps the node with its neighbour at SortIndex plus one (Down) or minus one (Up), queues
        /// both, reorders the parent's collection and writes the batch. Example: moving the node at
        /// 2 down swaps it with the node at 3, giving them 3 and 2. A neighbour must exist at the
        /// target index.
        /// </summary>
        public void MoveNode(Guid structureNodeId, Elvobex.Core.Constants.NodeMoveDirection direction)
        {
            var node = FindStructureNodeById(structureNodeId);
            var newSortIndex = (direction == Elvobex.Core.Constants.NodeMoveDirection.Down) ? node.SortIndex + 1 : node.SortIndex - 1;
            var otherNode = FindStructureNodeByIndex(GetParentNode(node) as NFNode, newSortIndex);
            var sortIndex = node.SortIndex;
            node.SortIndex = otherNode.SortIndex;
            otherNode.SortIndex = sortIndex;
            _updatedStructureNodes.TryAdd(node.Id, node);
            _updatedStructureNodes.TryAdd(otherNode.Id, otherNode);
            SortByIndex(GetParentNode(node) as NFNode);
            SaveUpdatedNodes();
        }

        /// <summary>
        /// Children are found by scanning StructureNodeParentId over the whole dictionary rather
        /// than by reading Children, and come back sorted by SortIndex; an id that is not tracked
        /// throws InvalidOperationException.
        /// </summary>
        public List<NF.NFStructureNode> GetStructureNodeChildren(Guid id)
        {
            if (_structureNodes.TryGetValue(id, out NFStructureNode node))
            {
                return _structureNodes.Where(n => n.Value.StructureNodeParentId == node.Id).Select(n => n.Value).OrderBy(n => n.SortIndex).ToList();
            }
            else
            {
                throw new InvalidOperationException("Cannot find node");
            }
        }

        /// <summary>
        /// Ids that are not tracked are skipped silently; found nodes keep the order of the input
        /// list.
        /// </summary>
        public IList<NF.NFStructureNode> GetStructureNodesById(List<Guid> masterNodeGuids)
        {
            var structureNodes = new List<NF.NFStructureNode>();
            foreach (var nodeId in masterNodeGuids)
            {
                if (_structureNodes.TryGetValue(nodeId, out NFStructureNode structureNode))
                {
                    structureNodes.Add(structureNode);
                }
            }
            return structureNodes;
        }

        /// <summary>
        /// The project is returned as is; otherwise the tracked instance with the parent's id is
        /// returned, and First throws if the parent is not in the dictionary.
        /// </summary>
        public NF.NFDomainObject GetParentNode(NF.NFNode node)
        {
            var parent = node.GetParent();
            if (parent is NF.NFProject)
            {
                return parent;
            }
            return _structureNodes.Values.Where(n => n.Id == (parent as NF.NFDomainObject).Id).First();
        }

        /// <summary>
        /// Only items whose key belongs to a tracked node get their row version updated; the rest
        /// are left alone.
        /// </summary>
        public void UpdateRowVersions(NFConcurrencyItemBag concurrencyItemBag)
        {
            foreach (var item in concurrencyItemBag.Items)
            {
                if (_structureNodes.TryGetValue(item.Key, out NFStructureNode s))
                {
                    concurrencyItemBag.UpdateRowVersion(s);
                }
            }
        }

        /// <summary>
        /// Lists every tracked node without property-change subscribers; an empty list means every
        /// tracked node is hooked.
        /// </summary>
        public List<string> CheckProjectManagerConsistency()
        {
            var errors = new List<string>();
            foreach (var node in _structureNodes.Values)
            {
                if (!node.HasPropertyEventSubscribers)
                {
                    errors.Add(string.Format("The node {0} does not have any event subscriptions", node.Id));
                }
            }
            return errors;
        }

        /// <summary>
        /// Acts only for ids that are not tracked yet; if the id is known, the tracked instance
        /// stays and the argument is ignored. New nodes are hooked, registered and attached to
        /// their tracked parent.
        /// </summary>
        public void EnsureNode(NFStructureNode structureNode)
        {
            if (!_structureNodes.TryGetValue(structureNode.Id, out NFStructureNode xNode))
            {
                SetEventsAndAddToDictionary(structureNode);
                _structureNodes.TryAdd(structureNode.Id, structureNode);
                EnsureAddedAsChildAtParent(structureNode);
            }
        }

        private void EnsureAddedAsChildAtParent(NFStructureNode structureNode)
        {
            // Nothing happens when the parent id is null or empty or the parent is not tracked.
            if (structureNode.StructureNodeParentId != null && structureNode.StructureNodeParentId != Guid.Empty)
            {
                if (_structureNodes.TryGetValue(structureNode.StructureNodeParentId.Value, out NFStructureNode parentNode))
                {
                    var children = parentNode.Children;
                    // Contains uses the collection's equality check; when it reports a match that
                    // no child's Id confirms, a diagnostic line goes to a text file instead of
                    // adding the node.
                    if (!children.Contains(structureNode))
                    {
                        parentNode.AddChild(structureNode);
                    }
                    else
                    {
                        if (!children.Any(c => c.Id == structureNode.Id))
                        {
                            NFDebugTools.WriteTextToFile("Invalid parent/child relationship", "NFStructureTree.txt");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetStructureNodeChildren throws for a node that is not tracked. A new collection
        /// instance replaces Children, so anything still holding the old collection keeps the old
        /// contents.
        /// </summary>
        public void EnsureChildrenPopulated(NFStructureNode structureNode)
        {
            var children = GetStructureNodeChildren(structureNode.Id);
            structureNode.Children = new NFObservableCollection<NFStructureNode>(children);
        }

        public void EnsureNodes(List<NFStructureNode> newStructureNodes)
        {
            foreach (var n in newStructureNodes)
            {
                EnsureNode(n);
            }
        }

        /// <summary>
        /// Replaces the children of a tracked node with the given results and reconciles the
        /// dictionary: known results refresh the tracked instance through CopyFrom, unknown ones go
        /// through EnsureNode, and previous children left over are disposed and untracked. Example:
        /// old children A and B, results A and C: A is refreshed, C is ensured, B is removed. The
        /// indexer throws for an id that is not tracked.
        /// </summary>
        public void ReloadChildren(Guid id, IList<NFStructureNode> searchResultNodes)
        {
            _structureNodes[id].Children = new NFObservableCollection<NFStructureNode>(searchResultNodes);

            // The old children are collected by StructureNodeParentId, so the Children assignment
            // above does not affect this list.
            var oldNodes = _structureNodes.Where(n => n.Value.StructureNodeParentId == id).Select(n => n.Value).ToList();

            foreach (var node in searchResultNodes)
            {
                if (_structureNodes.TryGetValue(node.Id, out NFStructureNode existingNode))
                {
                    existingNode.CopyFrom(node);
                    oldNodes.Remove(node);
                }
                else
                {
                    EnsureNode(node);
                }
            }

            foreach (var node in oldNodes)
            {
                node.Dispose();
                _structureNodes.TryRemove(node.Id, out NFStructureNode s);
            }
        }

        /// <summary>
        /// Only stops tracking the node; it is neither disposed nor removed from its parent's
        /// Children.
        /// </summary>
        public void RemoveNode(NFStructureNode nfStructureNode)
        {
            _structureNodes.TryRemove(nfStructureNode.Id, out NFStructureNode structureNodeModel);
        }

        /// <summary>
        /// Returns the tracked instance after copying the fresh values into it, so callers keep
        /// working with the object that has the change handler; an untracked node comes back
        /// unchanged and is not registered.
        /// </summary>
        public NFStructureNode RefreshNode(NFStructureNode refreshedStructureNode)
        {
            if (_structureNodes.TryGetValue(refreshedStructureNode.Id, out NFStructureNode n))
            {
                n.CopyFrom(refreshedStructureNode);
                return n;
            }
            else
            {
                return refreshedStructureNode;
            }
        }
    }
}
