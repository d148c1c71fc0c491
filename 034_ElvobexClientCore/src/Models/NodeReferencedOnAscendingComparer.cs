/*
 * Sorts nodes by Temporal.ReferencedOn, earliest first; undated nodes come before every dated one
 * and tie with each other.
 */
using System;
using System.Collections.Generic;

namespace Elvobex.Client.Core.Models
{
    public 
        class NodeReferencedOnAscendingComparer: IComparer<NodeModel>
    {
        public int Compare(NodeModel first, NodeModel second)
        {
            if (first.Temporal.ReferencedOn.HasValue)
            {
                if (second.Temporal.ReferencedOn.HasValue)
                {
                    return first.Temporal.ReferencedOn.Value.CompareTo(second.Temporal.ReferencedOn.Value);
                }
                // Dated first argument, undated second: ranks after.
                return 1;
            }
            if (second.Temporal.ReferencedOn.HasValue)
            {
                return -1;
            }
            return 0;
        }
    }
}
