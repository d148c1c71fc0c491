/*
 * Tests how the repository data service handles relation columns and their list items on both
 * database kinds. Each test runs once for each InlineData type string and gets its service from
 * Created. SavedNode supplies a saved project with one structure node and its default column. The
 * tests check which parts GetProject loads for each flag, the item order kept within a column,
 * deletes that take children and annotations along, queries that collapse sync groups, bottom-up
 * paths, and saves refused for lack of a stored parent. All saves share the bag field by
 * reference.
 */
using System;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Serialize.Linq.Extensions;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The items list's data jobs of the repository data service on MariaDB and SQLite: relation
    /// columns and their list items saved with a project and on their own, read back, found by their
    /// parent structure node, and deleted with their children.
    /// </summary>
    public class RelationColumnsAndItemsTests : RepositoryStore
    {
        /// <summary>
        /// One bag shared by all saves of a test instance.
        /// </summary>
        private NFConcurrencyItemBag bag = new NFConcurrencyItemBag();

        /// <summary>
        /// A project with one structure node and its standard relation column, saved deep.
        /// </summary>
        private NFStructureNode SavedNode(INFRepositoryDataService service, out NFRelationColumn column)
        {
            // The default relation column is created before the save so that it is stored with the
            // project. The caller gets that column through the out parameter.
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte";
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.Title = "Kapitel";
            project.AddRootNode(node);
            node.EnsureDefaultRelationColumn();
            column = node.RelationColumns[0];
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));
            return node;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AProjectCarriesItsRelationColumnsAndItemsByItsFlags(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = NFProject.GetInstance();
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            // No column is created here by hand. AddListItem on the node supplies one, and the
            // read-back below finds exactly one.
            project.AddRootNode(node);
            NFListItem item = NFListItem.GetInstance(project.Id);
            item.Title = "Brief";
            node.AddListItem(item);
            NFListItem child = NFListItem.GetInstance(project.Id);
            child.Title = "Anlage";
            item.AddChild(child);
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));

            // Recursive alone loads the node without columns. WithRelationColumns adds the column
            // but not its items, and WithItems adds the items together with their children.
            Assert.Empty(service.GetProject(project.Id, Recursive: true).RootNodes[0].RelationColumns);
            NFRelationColumn column = Assert.Single(service.GetProject(project.Id, true, WithRelationColumns: true).RootNodes[0].RelationColumns);
            Assert.Empty(column.ListItems);
            column = service.GetProject(project.Id, true, WithRelationColumns: true, WithItems: true).RootNodes[0].RelationColumns[0];
            NFListItem readItem = Assert.Single(column.ListItems);
            Assert.Equal("Brief", readItem.Title);
            Assert.Equal("Anlage", Assert.Single(readItem.Children).Title);

            // Deleting the project also removes the grandchild list item.
            Assert.True(service.DeleteProject(project.Id));
            Assert.Null(service.GetListItem(child.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ListItemsAreSavedReadInOrderAndDeletedWithTheirChildren(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFRelationColumn column;
            NFStructureNode node = SavedNode(service, out column);

            NFListItem first = NFListItem.GetInstance(node.MyProjectId);
            first.Title = "Brief";
            NFListItem second = NFListItem.GetInstance(node.MyProjectId);
            second.Title = "Vertrag";
            second.SyncGroup = Guid.NewGuid();
            column.AddListItem(second);
            // The second item is added first and the first is inserted at index 0. The read-back
            // order Brief, Vertrag therefore comes from the position, not from the order of the
            // calls.
            column.AddListItem(first, 0);
            NFListItem child = NFListItem.GetInstance(node.MyProjectId);
            child.Title = "Anlage";
            first.AddChild(child);
            NFAnnotation note = NFAnnotation.GetInstance(node.MyProjectId);
            note.ContentText = "Notiz";
            first.AddAnnotation(note);
            // The first item is saved on its own together with its child and its annotation. The
            // second goes through SaveListItems as a one-element array.
            Assert.Equal(NFSaveResult.Ok, service.SaveListItem(first, ref bag));
            Assert.Equal(NFSaveResult.Ok, service.SaveListItems(new[] { second }, ref bag));

            Assert.Equal(new[] { "Brief", "Vertrag" }, service.GetRelationColumnItems(column.Id).Select(i => i.Title));
            Assert.Equal("Notiz", Assert.Single(service.GetRelationColumnItems(column.Id).First().Annotations).ContentText);
            Assert.Equal("Anlage", Assert.Single(service.GetListItem(first.Id, WithChildren: true).Children).Title);
            // The child's structure node is found across two levels of items.
            Assert.Equal(node.Id, service.GetParentStructureNodeId(child.Id));
            // The map is asked for an unknown id alongside the child's. The child's entry must
            // still appear exactly once and name the node.
            Assert.Equal(node.Id, service.GetParentStructureNodeMap(new[] { child.Id, Guid.NewGuid() }).Single(p => p.Key == child.Id).Value);
            Assert.Equal(second.Id, Assert.Single(service.GetSyncGroupListItems(node.MyProjectId, second.SyncGroup)).Id);

            // A changed item is written by an update.
            second.Title = "Vertrag 2";
            second.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveListItem(second, ref bag));
            Assert.Equal("Vertrag 2", service.GetListItem(second.Id).Title);

            // Deleting the first item also deletes its child and its annotation. The child's
            // structure node id then comes back as Guid.Empty, and a second delete reports false.
            Assert.True(service.DeleteListItem(first.Id));
            Assert.Null(service.GetListItem(child.Id));
            Assert.Null(service.GetAnnotation(note.Id));
            Assert.Equal(Guid.Empty, service.GetParentStructureNodeId(child.Id));
            Assert.False(service.DeleteListItem(first.Id));

            // Deleting the column removes the items still in it and leaves the node without
            // columns.
            Assert.True(service.DeleteRelationColumn(column.Id));
            Assert.Null(service.GetListItem(second.Id));
            Assert.Empty(service.GetStructureNodeRelationColumns(node.Id));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AQueryKeepsTheMatchingItemsOfItsContextOncePerSyncGroupAndAPathRunsUpToTheRoot(string type)
        {
            // The root holds Brief with its child Anlage. Its sub node holds Brief 2 and Brief 3,
            // which share one sync group, and Akte, which has the empty group.
            INFRepositoryDataService service = Created(type);
            NFProject project = NFProject.GetInstance();
            NFStructureNode root = NFStructureNode.GetInstance(project.Id);
            NFStructureNode sub = NFStructureNode.GetInstance(project.Id);
            root.AddChild(sub);
            project.AddRootNode(root);
            NFListItem letter = NFListItem.GetInstance(project.Id);
            letter.Title = "Brief";
            root.AddListItem(letter);
            NFListItem enclosure = NFListItem.GetInstance(project.Id);
            enclosure.Title = "Anlage";
            letter.AddChild(enclosure);
            Guid syncGroup = Guid.NewGuid();
            foreach (string title in new[] { "Brief 2", "Brief 3", "Akte" })
            {
                NFListItem item = NFListItem.GetInstance(project.Id);
                item.Title = title;
                item.SyncGroup = title == "Akte" ? Guid.Empty : syncGroup;
                sub.AddListItem(item);
            }
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));

            // Serialize.Linq turns the expression into an expression node, so the service receives
            // the filter as data.
            var query = ((System.Linq.Expressions.Expression<Func<NFListItem, bool>>)(i => i.Title.StartsWith("Brief"))).ToExpressionNode();
            // With the default recursion, Brief, Brief 2 and Brief 3 match across root and sub.
            // Reducing sync groups keeps one item of the shared pair, here Brief 2. Anlage and
            // Akte do not match.
            Assert.Equal(new[] { "Brief", "Brief 2" }, service.QueryListItems(project.Id, query, root.Id, NFDomainObjectType.StructureNode).Select(i => i.Title).OrderBy(t => t));
            // Without recursion only the root's own items are searched, which leaves Brief alone.
            Assert.Equal(new[] { "Brief" }, service.QueryListItems(project.Id, query, root.Id, NFDomainObjectType.StructureNode, Recursive: false).Select(i => i.Title));
            // Without the reduction both Brief 2 and Brief 3 are returned, giving a count of 2 for
            // the shared group.
            Assert.Equal(2, service.QueryListItems(project.Id, query, root.Id, NFDomainObjectType.StructureNode, ReduceSyncGroups: false).Count(i => i.SyncGroup == syncGroup));

            // Each path entry is a pair of the kind as int and the id. Walking up from Anlage
            // gives Anlage, Brief, root, project; the relation column is not part of the path.
            Assert.Equal(new[] { enclosure.Id, letter.Id, root.Id, project.Id }, service.GetListItemPathBottomUp(enclosure.Id).Select(t => t.Item2));
            // Skip(1) drops the item itself, leaving sub, root and project with the kinds
            // StructureNode, StructureNode and Project.
            var path = service.GetListItemPathBottomUp(sub.RelationColumns[0].ListItems[0].Id).Skip(1).ToList();
            Assert.Equal(new[] { sub.Id, root.Id, project.Id }, path.Select(t => t.Item2));
            Assert.Equal(new[] { (int)NFDomainObjectType.StructureNode, (int)NFDomainObjectType.StructureNode, (int)NFDomainObjectType.Project }, path.Select(t => t.Item1));
            Assert.Empty(service.GetListItemPathBottomUp(Guid.NewGuid()));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ANewItemOrColumnWithoutAStoredParentIsRefused(string type)
        {
            INFRepositoryDataService service = Created(type);
            // The column is built with a fresh Guid, so no stored node can be its parent, and the
            // item depends on that column.
            NFRelationColumn column = NFRelationColumn.GetInstance(Guid.NewGuid(), NFRelationColumnType.Standard);
            NFListItem item = NFListItem.GetInstance(column.MyProjectId);
            column.AddListItem(item);

            // Both saves report ParentMissing, and the lookups show that neither the item nor the
            // column was written.
            Assert.Equal(NFSaveResult.ParentMissing, service.SaveListItem(item, ref bag));
            Assert.Equal(NFSaveResult.ParentMissing, service.SaveRelationColumn(column, ref bag));
            Assert.Null(service.GetListItem(item.Id));
            Assert.Null(service.GetRelationColumn(column.Id));
        }
    }
}
