/*
 * Orders nodes by Description.Title ascending, using the title's own CompareTo result unchanged.
 */
using System.Collections.Generic;

namespace Elvobex.Client.Core.Models
{
    public class NodeTitleAscendingComparer : IComparer<NodeModel>
    {
        public int Compare(NodeModel first, NodeModel second)
        {
            return first.Description.Title.CompareTo(second.Description.Title);
        }
    }
}
