/*
 * Extension methods on NFProject that check a project's structure and flatten it into lists of
 * list items, structure nodes and items with broken sort indexes. Each method walks the project's
 * relation columns and root nodes, and hands each of them to a matching method that gathers its
 * own results. CheckStructureConsistency runs the per-column and per-node sort checks, then uses
 * the flat lists from CollectListItems and CollectStructureNodes to find links whose target is
 * missing.
 */
using Elvobex.Common;

using System.Collections.Generic;
using System.Linq;

namespace Elvobex.Client.Core.DomainModelExtensions
{
    public static class NFProjectExtensions
    {
        public static List<string> CheckStructureConsistency(this NFProject project, ProjectStructureChecks checks)
        {
            var errMsgs = new List<string>();

            // The checks value is a flag set, so the two checks run independently; for example,
            // DbSortOrder | DbOrphanedNoded runs both, and passing just one flag skips the other
            // block.
            if ((checks & ProjectStructureChecks.DbSortOrder) == ProjectStructureChecks.DbSortOrder)
            {
                foreach (var relCol in project.RelationColumns)
                    errMsgs.AddRange(relCol.CheckStructureConsistency());

                foreach (var rootNode in project.RootNodes)
                    errMsgs.AddRange(rootNode.CheckStructureConsistency());
            }

            // Both flat lists are built here because a link can point at either a list item or a
            // structure node, so each link has to be matched against both.
            var items = project.CollectListItems();
            var nodes = project.CollectStructureNodes();

            if ((checks & ProjectStructureChecks.DbOrphanedNoded) == ProjectStructureChecks.DbOrphanedNoded)
            {
                // A link counts as orphaned only if its LinkedToId matches neither an item Id nor
                // a node Id. Each link scans both lists in full.
                foreach (var linkItem in items.Where(i => i.IsLink).ToList())
                    if (!items.Any(itm => itm.Id == linkItem.LinkedToId) && !nodes.Any(itm => itm.Id == linkItem.LinkedToId))
                        errMsgs.Add($"Cannot find link target of list item {linkItem.Id}");

                foreach (var linkNode in nodes.Where(n => n.IsLink).ToList())
                    if (!items.Any(itm => itm.Id == linkNode.LinkedToId) && !nodes.Any(itm => itm.Id == linkNode.LinkedToId))
                        errMsgs.Add($"Cannot find link target of node {linkNode.Id}");
            }
            return errMsgs;
        }

        public static List<NFStructureNode> CollectStructureNodesWithCorruptSortIndex(this NFProject project)
        {
            var foundCorruptNodes = new List<NFStructureNode>();

            foreach (var rootNode in project.RootNodes)
                foundCorruptNodes.AddRange(rootNode.CollectStructureNodesWithCorruptSortIndex());

            return foundCorruptNodes;
        }

        public static List<NFRelationColumn> CollectRelationColsWithCorruptSortIndex(this NFProject project)
        {
            var foundCorruptRelCols = new List<NFRelationColumn>();

            foreach (var relCol in project.RelationColumns)
            {
                // A column's sort indexes must run 1, 2, 3 and so on once sorted. For example,
                // {1,2,4} fails at 4, {1,1,2} fails at the second 1, and {0,1} fails at once. An
                // empty column passes.
                int nextSortIndex = 1;
                foreach (var node in relCol.ListItems.OrderBy(i => i.SortIndex))
                {
                    if (node.SortIndex != nextSortIndex++)
                    {
                        // The break adds each bad column at most once, however many indexes are
                        // off.
                        foundCorruptRelCols.Add(relCol);
                        break;
                    }
                }
            }

            // Columns found under root nodes are appended after the project-level columns.
            foreach (var rootNode in project.RootNodes)
                foundCorruptRelCols.AddRange(rootNode.CollectRelationColsWithCorruptSortIndex());

            return foundCorruptRelCols;
        }

        public static List<NFListItem> CollectListItems(this NFProject project)
        {
            var list = new List<NFListItem>();

            foreach (var relCol in project.RelationColumns)
                list.AddRange(relCol.CollectListItems());

            foreach (var node in project.RootNodes)
                list.AddRange(node.CollectListItems());

            return list;
        }

        public static List<NFStructureNode> CollectStructureNodes(this NFProject project)
        {
            var list = new List<NFStructureNode>();

            foreach (var node in project.RootNodes)
            {
                // Each root node is added before the nodes gathered from it, so the list holds
                // every root followed by the nodes reached from it.
                list.Add(node);
                list.AddRange(node.CollectStructureNodes());
            }

            return list;
        }
    }
}
