/*
 * Checks and flattens the list items of one relation column. Consistent means the items' SortIndex
 * values run 1, 2, 3 without gaps or repeats once sorted.
 */
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;

namespace Elvobex.Client.Core.DomainModelExtensions
{
	public static class NFRelationColumnExtensions
	{
		public static List<string> CheckStructureConsistency(this NFRelationColumn relationColumn)
		{
			List<string> result = new List<string>();

			int sortIndex = 1;

			foreach (NFListItem listItem in relationColumn.ListItems.OrderBy(l => l.SortIndex))
			{
				if (listItem.SortIndex != sortIndex++)
				{
					result.Add($"Invalid sort index in list items of relation column {relationColumn.Id}");
					// Stops at the first mismatch, so a column yields at most one message; items
					// 1, 2, 2 fail at the third item.
					break;
				}
			}

			return result;
		}


		public static List<NFListItem> CollectListItems(this NFRelationColumn relationColumn)
		{
			List<NFListItem> result = new List<NFListItem>();

			foreach (NFListItem li in relationColumn.ListItems)
			{
				// Copies into a new list, so callers can add or remove entries without touching
				// relationColumn.ListItems.
				result.Add(li);
			}

			return result;
		}
	}
}
