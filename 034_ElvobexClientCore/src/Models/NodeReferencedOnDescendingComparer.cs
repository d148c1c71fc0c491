/*
 * Sorts nodes by Temporal.ReferencedOn, newest first, placing nodes that have a value ahead of
 * nodes that have none; two nodes without a value compare equal.
 */
using System.Collections.Generic;

namespace Elvobex.Client.Core.Models
{
    public class NodeReferencedOnDescendingComparer : IComparer<NodeModel>
    {
        public int Compare(NodeModel first, NodeModel second)
        {
            if (first.Temporal.ReferencedOn.HasValue)
            {
                if (second.Temporal.ReferencedOn.HasValue)
                {
                    return -1*first.Temporal.ReferencedOn.Value.CompareTo(second.Temporal.ReferencedOn.Value);
                }
                return -1;
            }
            if (second.Temporal.ReferencedOn.HasValue)
            {
                return 1;
            }

            return 0;
        }
    }
}
