/*
 * Orders nodes by SortIndex ascending, using the SortIndex's own CompareTo.
 */
using System.Collections.Generic;

namespace Elvobex.Client.Core.Models
{
    public class NodeSortIndexComparer : IComparer<NodeModel>
    {
        public int Compare(NodeModel first, NodeModel second)
        {
            return first.SortIndex.CompareTo(second.SortIndex);
        }
    }
}
