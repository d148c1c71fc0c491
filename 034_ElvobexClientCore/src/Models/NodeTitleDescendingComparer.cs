/*
 * Orders nodes by Description.Title descending by negating the title's own CompareTo result.
 */
using System.Collections.Generic;

namespace Elvobex.Client.Core.Models
{
    public class NodeTitleDescendingComparer : IComparer<NodeModel>
    {
        public int Compare(NodeModel first, NodeModel second)
        {
            return -1 * first.Description.Title.CompareTo(second.Description.Title);
        }
    }
}
