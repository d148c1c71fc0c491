/*
 * Orders item rows by SortIndex, taken from LinkNode for link rows and Node otherwise; indexes 3
 * and 5 give a negative result, and a missing node counts as equal.
 */
namespace Elvobex.Presentation.WPF.Module.Items
{
    using System.Collections.Generic;

    public class NFItemRowViewModelSortIndexComparer : IComparer<NFItemRowViewModel>
    {
        public int Compare(NFItemRowViewModel First, NFItemRowViewModel Second)
        {
            var FirstNode = First.IsLink ? First.LinkNode : First.Node;
            var SecondNode = Second.IsLink ? Second.LinkNode : Second.Node;
            
            if (FirstNode != null && SecondNode != null)
            {
                return FirstNode.SortIndex.CompareTo(SecondNode.SortIndex);
            }
            return 0;
        }
    }
}
