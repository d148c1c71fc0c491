/*
 * Checks client-side structure rules on in-memory models. It covers the project's consistency
 * checks, the collector of nodes whose children have a broken sort order, the comparers that order
 * nodes, and the category a list item gets when converted to a structure node. Each test builds
 * its nodes through small helpers and asserts on the result of one call, with no storage involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Client.Core.DomainModelExtensions;
using Elvobex.Client.Core.Models;
using Elvobex.Common;
using Xunit;

namespace Elvobex.Tests.ClientCore
{
    public class StructureRulesTests
    {
        /// <summary>
        /// Builds a bare structure node holding just the sort index and link target that the
        /// consistency checks look at.
        /// </summary>
        private static NFStructureNode Node(int sortIndex, Guid linkedTo = default(Guid))
        {
            var node = NFStructureNode.GetInstance(Guid.Empty);
            node.SortIndex = sortIndex;
            node.LinkedToId = linkedTo;
            return node;
        }

        [Fact]
        public void Structure_checks_report_broken_sort_orders_and_orphaned_links_only_when_asked()
        {
            var project = new NFProject();
            var root = Node(1);
            var missingTarget = Guid.NewGuid();
            // The children are numbered 1 and 3, skipping 2, so only the second child breaks the
            // sort order. That child also links to a fresh id that no node in the project has.
            root.Children.Add(Node(1));
            root.Children.Add(Node(3, missingTarget));
            project.RootNodes.Add(root);

            // Each flag runs only its own check, so the sort-order run does not report the orphan,
            // and the orphan run does not report the sort order.
            var sortOrder = project.CheckStructureConsistency(ProjectStructureChecks.DbSortOrder);
            var orphans = project.CheckStructureConsistency(ProjectStructureChecks.DbOrphanedNoded);

            Assert.Equal(new[] { $"Invalid sort order in node {root.Children[1].Id}" }, sortOrder);
            Assert.Equal(new[] { $"Cannot find link target of node {root.Children[1].Id}" }, orphans);
            // The collector returns the parent whose children are misnumbered, not the misnumbered
            // child itself.
            Assert.Equal(new[] { root }, project.CollectStructureNodesWithCorruptSortIndex());
        }

        private static StructureNodeModel Model(string title, int sortIndex, DateTime? referencedOn)
        {
            var node = StructureNodeModel.CreateInstance(Guid.Empty, autoDateTime: false);
            node.Title = title;
            node.SortIndex = sortIndex;
            node.Temporal.ReferencedOn = referencedOn;
            return node;
        }

        [Fact]
        public void Node_comparers_sort_by_index_title_and_date_with_undated_nodes_first_ascending()
        {
            // Sort indexes 2, 3 and 1 order the nodes c, b, a. Node a has no date, and c's date is
            // earlier than b's.
            var b = Model("b", 2, new DateTime(2020, 1, 1));
            var a = Model("a", 3, null);
            var c = Model("c", 1, new DateTime(2019, 1, 1));
            var nodes = new List<NodeModel> { b, a, c };

            // OrderBy is stable, so nodes the comparer ties would keep their list order b, a, c.
            IEnumerable<string> Sorted(IComparer<NodeModel> comparer) => nodes.OrderBy(n => n, comparer).Select(n => n.Title);

            Assert.Equal(new[] { "c", "b", "a" }, Sorted(new NodeSortIndexComparer()));
            Assert.Equal(new[] { "a", "b", "c" }, Sorted(new NodeTitleAscendingComparer()));
            Assert.Equal(new[] { "c", "b", "a" }, Sorted(new NodeTitleDescendingComparer()));
            // Ascending puts the undated a first, then c before b. Descending reverses the dated
            // nodes to b, c and leaves a last.
            Assert.Equal(new[] { "a", "c", "b" }, Sorted(new NodeReferencedOnAscendingComparer()));
            Assert.Equal(new[] { "b", "c", "a" }, Sorted(new NodeReferencedOnDescendingComparer()));
        }

        [Fact]
        public void A_list_item_of_a_sync_copy_category_converts_to_a_node_with_the_suffix_once()
        {
            var item = ListItemModel.CreateInstance(Guid.Empty);
            item.Category = "Vertrag_SyncCopy";
            var standard = ListItemModel.CreateInstance(Guid.Empty);
            standard.Category = "ListItem_Standard_SyncCopy";

            // A category that already ends in the sync-copy suffix is kept as it is. The list item
            // standard category maps to the structure node standard one, with the suffix appearing
            // once and not doubled.
            Assert.Equal("Vertrag_SyncCopy", item.ConvertToStructureNode().Category);
            Assert.Equal("StructureNode_Standard_SyncCopy", standard.ConvertToStructureNode().Category);
        }
    }
}
