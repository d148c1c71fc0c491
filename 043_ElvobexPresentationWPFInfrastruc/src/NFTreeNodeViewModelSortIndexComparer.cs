/*
 * Orders tree node view models by their nodes' SortIndex, taking a link's LinkNode instead of its
 * own node.
 */
using System.Collections.Generic;

namespace Elvobex.Presentation.WPF.Infrastructure
{
   public class NFTreeNodeViewModelSortIndexComparer : IComparer<NFTreeNodeViewModel>
   {
      public int Compare(NFTreeNodeViewModel First, NFTreeNodeViewModel Second)
      {
         Elvobex.Common.NFNode firstNode = First.IsLink ? First.LinkNode : First.GetNode();
         Elvobex.Common.NFNode secondNode = Second.IsLink ? Second.LinkNode : Second.GetNode();

         if (firstNode != null && secondNode != null)
         {
            return firstNode.SortIndex.CompareTo(secondNode.SortIndex);
         }
         // If either node is null the pair compares equal, whatever the other's index.
         return 0;
      }
   }
}
