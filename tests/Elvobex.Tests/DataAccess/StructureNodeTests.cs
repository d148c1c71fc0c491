/*
 * Each test runs against "MySql" and "SqLite" on a repository of its own from RepositoryStore.
 * Nodes are built by Node and hung under a project that SavedProject has already stored. The first
 * test builds a three-level branch with a tag and a list item, saves it deep, reads it in its
 * various shapes, moves a node, copies a subtree and deletes the root. The second covers unknown
 * ids, a duplicate id and the purge of a node whose parent was never saved. The third builds links
 * and sync groups and checks the queries and the depth-first node infos over them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Serialize.Linq.Extensions;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The structure tree's jobs of the repository data service on MariaDB and SQLite: save a node
    /// with its children, read roots, children, a subtree and a path, move and delete; links, sync
    /// groups and queries; the depth-first node infos.
    /// </summary>
    public class StructureNodeTests : RepositoryStore
    {
        /// <summary>
        /// The node only knows its project's id; it has no parent until AddChild or AddRootNode is
        /// called on it.
        /// </summary>
        private static NFStructureNode Node(NFProject project, string title)
        {
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.Title = title;
            return node;
        }

        /// <summary>
        /// The project row is stored before any node, so nodes saved on their own belong to a
        /// project that exists.
        /// </summary>
        private static NFProject SavedProject(INFRepositoryDataService service)
        {
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte";
            var bag = new NFConcurrencyItemBag();
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));
            return project;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ANodeIsSavedWithItsChildrenReadMovedAndDeletedWithItsSubtree(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            NFStructureNode root = Node(project, "Kapitel");
            project.AddRootNode(root);
            NFStructureNode child = Node(project, "Abschnitt");
            NFStructureNode grandChild = Node(project, "Absatz");
            root.AddChild(child);
            child.AddChild(grandChild);
            NFTag tag = NFTag.GetInstance(project.Id);
            tag.Name = "Frist";
            // The tag sits on the grandchild and the list item on the child, so the deep save has
            // to reach both depths.
            grandChild.AddTag(tag);
            NFListItem item = NFListItem.GetInstance(project.Id);
            item.Title = "Brief";
            child.AddListItem(item);
            var bag = new NFConcurrencyItemBag();
            // SaveStructureNode on the root saves the whole branch by default, and afterwards even
            // the grandchild is Unchanged.
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNode(root, ref bag));
            Assert.Equal(NFEntityState.Unchanged, grandChild.State);

            Assert.Equal("Kapitel", Assert.Single(service.GetRootNodes(project.Id)).Title);
            // Only direct children are counted: one, though two nodes lie below the root.
            Assert.Equal(1, service.GetStructureNodeChildrenCount(root.Id));
            Assert.Equal("Abschnitt", Assert.Single(service.GetStructureNodeChildren(root.Id)).Title);
            NFStructureNode read = service.GetStructureNode(root.Id, Recursive: true);
            Assert.Equal(project.Id, read.ProjectId);
            Assert.Equal("Absatz", read.Children.Single().Children.Single().Title);
            // Without Recursive the root comes back with no children at all.
            Assert.Empty(service.GetStructureNode(root.Id).Children);

            // The deep save wrote the tag; the With... flags hang it on the node read.
            Assert.Equal("Absatz", service.GetProjectQuick(project.Id).RootNodes.Single().Children.Single().Children.Single().Title);
            Assert.Equal("Frist", service.GetProject(project.Id, Recursive: true, WithTags: true).RootNodes.Single().Children.Single().Children.Single().Tags.Single().Name);
            Assert.Equal("Frist", service.GetStructureNode(root.Id, Recursive: true, WithTags: true).Children.Single().Children.Single().Tags.Single().Name);
            Assert.Empty(Assert.Single(service.GetStructureNodeChildren(child.Id, WithTags: false)).Tags);
            // Relation columns are read only when asked for; AddListItem put the item into one,
            // which is where it is found below.
            Assert.Empty(service.GetStructureNode(child.Id).RelationColumns);
            Assert.Equal("Brief", service.GetStructureNode(child.Id, WithRelationColumns: true, WithItems: true).RelationColumns.Single().ListItems.Single().Title);
            Assert.Equal(1, service.GetObjectCountForProject(project.Id, NFDomainObjectType.ListItem));
            // Ids run from the node up to its project: grandchild, child, root, project.
            Assert.Equal(new[] { grandChild.Id, child.Id, root.Id, project.Id }, service.GetPathBottomUp(grandChild.Id));
            // Each pair carries the object type as an int in Item1, and the last pair is the
            // project.
            Assert.Equal((int)NFDomainObjectType.Project, service.GetStructureNodePathBottomUp(grandChild.Id).Last().Item1);

            // The grandchild moves up under the root and is renamed; a save without DeepSave
            // writes only that node.
            NFStructureNode moved = service.GetStructureNode(grandChild.Id);
            NFStructureNode readRoot = service.GetStructureNode(root.Id);
            // readRoot was read without children, so the moved node is its only child in memory;
            // the shallow save below writes just that node with its new parent and title.
            readRoot.AddChild(moved);
            moved.Title = "Absatz neu";
            moved.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNode(moved, ref bag, DeepSave: false));
            // The service's order is not relied on, hence the sort; the child, now without
            // children, keeps its place under the root.
            Assert.Equal(new[] { "Absatz neu", "Abschnitt" }, service.GetStructureNodeChildren(root.Id).Select(n => n.Title).OrderBy(t => t));
            // A move changes no count: there are still three nodes.
            Assert.Equal(3, service.GetObjectCountForProject(project.Id, NFDomainObjectType.StructureNode));

            // A copy as the repository service makes it: the subtree cloned with new ids under the
            // target parent that GetDomainObject reads, saved deep with that parent.
            var parent = (NFStructureNode)service.GetDomainObject(root.Id, NFDomainObjectType.StructureNode);
            // The child has had no children since the move, so the clone is one node with its
            // relation column and list item.
            var clone = (NFStructureNode)service.GetStructureNode(child.Id, Recursive: true, WithRelationColumns: true, WithItems: true).CreateClone(true, true, true);
            // Given an empty map, CreateNewIds gives the clone ids of its own under the project,
            // so saving it adds rows rather than touching the child's.
            clone.CreateNewIds(project.Id, new Dictionary<Guid, Guid>());
            parent.AddChild(clone);
            parent.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNode(parent, ref bag));
            // Worked counts: the root now holds "Absatz neu", "Abschnitt" and the clone, which
            // makes four nodes in all, and the clone's list item makes two items.
            Assert.Equal(3, service.GetStructureNodeChildrenCount(root.Id));
            Assert.Equal(4, service.GetObjectCountForProject(project.Id, NFDomainObjectType.StructureNode));
            Assert.Equal(2, service.GetObjectCountForProject(project.Id, NFDomainObjectType.ListItem));
            // An id that was never stored gives null, not an exception.
            Assert.Null(service.GetDomainObject(Guid.NewGuid(), NFDomainObjectType.Project));

            // Deleting the root takes its whole subtree: the child, the moved node with its tag,
            // the clone and every list item.
            Assert.True(service.DeleteStructureNode(root.Id));
            Assert.Null(service.GetStructureNode(child.Id));
            Assert.Null(service.GetTag(tag.Id));
            Assert.Equal(0, service.GetObjectCountForProject(project.Id, NFDomainObjectType.ListItem));
            Assert.Equal(0, service.GetObjectCountForProject(project.Id, NFDomainObjectType.StructureNode));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void UnknownNodesAndTakenIdsAnswerAsTheServiceSays(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            Guid unknown = Guid.NewGuid();
            // Unknown ids answer false, null or empty, and none of these calls throws.
            Assert.False(service.DeleteStructureNode(unknown));
            Assert.Null(service.GetStructureNode(unknown));
            Assert.Empty(service.GetPathBottomUp(unknown));
            Assert.Empty(service.GetStructureNodesById(new List<Guid> { unknown }));

            NFStructureNode node = Node(project, "Erster");
            project.AddRootNode(node);
            var bag = new NFConcurrencyItemBag();
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNode(node, ref bag));
            NFStructureNode twin = Node(project, "Zweiter");
            // The twin shares the stored node's id, so the batch save must fail with
            // OtherException, list the twin as the only failed object and leave the first title in
            // place.
            twin.Id = node.Id;
            project.AddRootNode(twin);
            Assert.Equal(NFSaveResult.OtherException, service.SaveStructureNodes(new[] { twin }, ref bag));
            Assert.Same(twin, service.LastFailedUpdateDomainObjects.Single());
            Assert.Equal("Erster", service.GetStructureNode(node.Id).Title);

            // A node whose parent was never saved is purged with the project's obsolete data.
            NFStructureNode orphan = Node(project, "Waise");
            // The parent exists only in memory, so the orphan is stored pointing at a node the
            // repository never held.
            Node(project, "Nie gespeichert").AddChild(orphan);
            Assert.Equal(NFSaveResult.Ok, service.SaveStructureNodes(new[] { orphan }, ref bag));
            // The purge removes the orphan but keeps the root node that hangs under the saved
            // project.
            Assert.True(service.CleanAndPurgeProject(project.Id));
            Assert.Null(service.GetStructureNode(orphan.Id));
            Assert.NotNull(service.GetStructureNode(node.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void LinksSyncGroupsQueriesAndNodeInfosFollowTheTree(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = SavedProject(service);
            NFStructureNode master = Node(project, "Vorlage");
            NFStructureNode folderNode = Node(project, "Ordner");
            project.AddRootNode(master);
            project.AddRootNode(folderNode);
            NFStructureNode plain = Node(project, "Brief");
            NFStructureNode link = Node(project, "Brief");
            link.LinkedToId = master.Id;
            NFStructureNode copy = Node(project, "Brief");
            Guid syncGroup = Guid.NewGuid();
            plain.SyncGroup = syncGroup;
            copy.SyncGroup = syncGroup;
            NFListItem item = NFListItem.GetInstance(project.Id);
            master.AddListItem(item);
            // The tree: master (with a list item) and folderNode at the root, the sync copies
            // plain and copy under folderNode, and the link to master under plain. Every node but
            // the two roots is titled "Brief".
            folderNode.AddChild(plain);
            folderNode.AddChild(copy);
            plain.AddChild(link);
            var bag = new NFConcurrencyItemBag();
            // A deep project save writes the whole tree, the link and the sync group included.
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));

            // folderNode has the link two levels down; master has none, because the link points at
            // master but lies elsewhere.
            Assert.True(service.HasAnyLinkDescendants(folderNode.Id));
            // The map keyed by node id lists the link among the nodes linked to master, typed as a
            // structure node.
            Assert.Equal(NFDomainObjectType.StructureNode, service.GetLinkedNodeGuids(project.Id, master.Id).Single(pair => pair.Key == link.Id).Value);
            Assert.False(service.HasAnyLinkDescendants(master.Id));
            // Both copies sit in the map under their group; their order is not relied on, so both
            // sides are sorted.
            Assert.Equal(new[] { plain.Id, copy.Id }.OrderBy(g => g), service.GetSyncCopyMap(project.Id)[syncGroup].OrderBy(g => g));
            Assert.Equal(2, service.GetSyncGroupStructureNodes(project.Id, syncGroup).Count());
            // WithLinkNodes: false leaves out plain's only child, the link.
            Assert.Empty(service.GetStructureNode(plain.Id, WithChildren: true, WithLinkNodes: false).Children);

            // Nodes titled "Brief" below the folder: the sync group copies count once, and the
            // link below them is found.
            Expression<Func<NFStructureNode, bool>> query = n => n.Title == "Brief";
            // Under folderNode, plain, copy and link all match; plain and copy share a group and
            // count once, so two are found, the link among them.
            List<NFStructureNode> found = service.QueryStructureNodes(project.Id, query.ToExpressionNode(), folderNode.Id, NFDomainObjectType.StructureNode).ToList();
            Assert.Equal(2, found.Count);
            Assert.Contains(found, n => n.IsLink);
            // From the project, without reducing sync groups, all three "Brief" nodes are found.
            Assert.Equal(3, service.QueryStructureNodes(project.Id, query.ToExpressionNode(), project.Id, NFDomainObjectType.Project, ReduceSyncGroups: false).Count());

            Dictionary<Guid, NFNodeInfo> infos = service.GetAllNodeInfosDepthFirstTopDown(project.Id);
            NFNodeInfo linkInfo = infos[link.Id];
            // Levels count the steps from the project: folderNode is one, plain two, the link
            // three.
            Assert.Equal(3, linkInfo.Level);
            Assert.Equal(plain.Id, linkInfo.ParentId);
            // The keys are compared in enumeration order, so the dictionary holds the walk as it
            // was made. Each node comes before its children, the master's relation column and item
            // come before the next root, and plain's subtree comes before copy.
            Assert.Equal(new[] { project.Id, master.Id, master.RelationColumns[0].Id, item.Id, folderNode.Id, plain.Id, link.Id, copy.Id }, infos.Keys);
            // The item is three steps down as well, since the relation column that AddListItem
            // made sits between it and master.
            Assert.Equal(3, infos[item.Id].Level);
        }
    }
}
