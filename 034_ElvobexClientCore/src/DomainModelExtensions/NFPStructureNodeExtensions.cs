/*
 * Walks an NFStructureNode tree recursively to check and collect the SortIndex sequences of child
 * nodes and of the list items in relation columns. A valid sequence reads 1, 2, 3 and so on once
 * sorted, with no gaps or repeats. CheckStructureConsistency reports violations as messages. The
 * Collect methods return the offending nodes or relation columns, or flat lists of all descendant
 * nodes or list items. Checks on relation columns are delegated to NFRelationColumnExtensions.
 */
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;

namespace Elvobex.Client.Core.DomainModelExtensions
{
	public static class NFPStructureNodeExtensions
	{
		public static List<string> CheckStructureConsistency(this NFStructureNode node)
		{
			List<string> result = new List<string>();

			foreach (NFRelationColumn listItemContainer in node.RelationColumns)
			{
				result.AddRange(listItemContainer.CheckStructureConsistency());
			}

			int childIndex = 1;

			// The loop does not stop at a mismatch and childIndex advances regardless, so children
			// sorted 1, 3, 4 are compared against 1, 2, 3 and give two messages.
			foreach (NFStructureNode childNode in node.Children.OrderBy(c => c.SortIndex))
			{
				if (childNode.SortIndex != childIndex++)
				{
					result.Add($"Invalid sort order in node {childNode.Id}");
				}

				result.AddRange(childNode.CheckStructureConsistency());
			}

			return result;
		}


		public static List<NFRelationColumn> CollectRelationColsWithCorruptSortIndex(this NFStructureNode node)
		{
			var result = new List<NFRelationColumn>();

			foreach (NFRelationColumn relCol in node.RelationColumns)
			{
				int childIndex = 1;

				foreach (NFListItem listItem in relCol.ListItems.OrderBy(i => i.SortIndex))
				{
					// The break stops at the first mismatch, so each column is added at most once;
					// items 1, 1, 2 fail at the second item.
					if (listItem.SortIndex != childIndex++)
					{
						result.Add(relCol);
						break;
					}
				}
			}

			foreach (NFStructureNode childNode in node.Children)
			{
				result.AddRange(childNode.CollectRelationColsWithCorruptSortIndex());
			}

			return result;
		}

		public static List<NFStructureNode> CollectStructureNodesWithCorruptSortIndex(this NFStructureNode parentNode)
		{
			var result = new List<NFStructureNode>();
			int childIndex = 1;

			foreach (NFStructureNode childNode in parentNode.Children.OrderBy(n => n.SortIndex))
			{
				if (childNode.SortIndex != childIndex++)
				{
					// The Contains check keeps the parent in the result once even when several
					// children mismatch.
					if (!result.Contains(parentNode))
					{
						result.Add(parentNode);
					}
				}

				// Recursion runs for each child whether or not its own index matched, so corrupt
				// nodes deeper in the tree are still found.
				result.AddRange(CollectStructureNodesWithCorruptSortIndex(childNode));
			}

			return result;
		}

		/// <summary>
		/// The node's own relation columns come first, then each child's subtree in turn.
		/// </summary>
		public static List<NFListItem> CollectListItems(this NFStructureNode node)
		{
			var result = new List<NFListItem>();

			foreach (NFRelationColumn rc in node.RelationColumns)
			{
				result.AddRange(rc.CollectListItems());
			}

			foreach (NFStructureNode child in node.Children)
			{
				result.AddRange(child.CollectListItems());
			}

			return result;
		}

		/// <summary>
		/// The start node is excluded; each child is followed by its own subtree, in depth-first
		/// pre-order.
		/// </summary>
		public static List<NFStructureNode> CollectStructureNodes(this NFStructureNode node)
		{
			var result = new List<NFStructureNode>();

			foreach (NFStructureNode child in node.Children)
			{
				result.Add(child);
				result.AddRange(child.CollectStructureNodes());
			}

			return result;
		}
	}
}
