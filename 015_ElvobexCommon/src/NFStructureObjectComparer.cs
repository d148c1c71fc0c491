/*
 * Supplies comparers for sorting NFNode collections by sort index, by title in either direction,
 * or by reference date in either direction. The date comparers put undated nodes first when
 * ascending and last when descending, and treat two undated nodes as equal.
 */
using System;
using System.Collections.Generic;

namespace Elvobex.Common
{
    #region Classes NFNodeSortIndexComparer

    public class NFNodeSortIndexComparer : IComparer<NFNode>
    {
        #region IComparer<NFNode> Members

        public int Compare(NFNode First, NFNode Second)
        {
            // Orders by SortIndex ascending; nodes with equal indices compare as 0, so an unstable
            // sort such as List.Sort may swap them.
            return First.SortIndex.CompareTo(Second.SortIndex);
        }

        #endregion
    }

    #endregion

    #region Classes NFNodeTitleAscendingComparer

    public class NFNodeTitleAscendingComparer : IComparer<NFNode>
    {
        #region IComparer<NFNode> Members

        public int Compare(NFNode First, NFNode Second)
        {
            // Uses string.CompareTo, which compares by the current culture; Title never returns
            // null, so empty titles sort before any text.
            return First.Title.CompareTo(Second.Title);
        }

        #endregion
    }

    #endregion

    #region Classes NFNodeTitleDescendingComparer

    public class NFNodeTitleDescendingComparer : IComparer<NFNode>
    {
        #region IComparer<NFNode> Members

        public int Compare(NFNode First, NFNode Second)
        {
            // Negates the ascending result, so a title "B" sorts before "A".
            return -1 * First.Title.CompareTo(Second.Title);
        }

        #endregion
    }

    #endregion

    #region Classes NFNodeReferencedOnAscendingComparer

    public class NFNodeReferencedOnAscendingComparer : IComparer<NFNode>
    {
        #region IComparer<NFNode> Members

        /// <summary>
        /// An undated node sorts before a dated one: with First undated and Second dated the result
        /// is -1, with the roles swapped it is 1.
        /// </summary>
        public int Compare(NFNode First, NFNode Second)
        {
            if (First.ReferencedOn != null)
            {
                if (Second.ReferencedOn != null)
                {
                    return First.ReferencedOn.Value.CompareTo(Second.ReferencedOn.Value);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (Second.ReferencedOn != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

        }

        #endregion
    }

    #endregion

    #region Classes NFNodeReferencedOnDescendingComparer

    public class NFNodeReferencedOnDescendingComparer : IComparer<NFNode>
    {
        #region IComparer<NFNode> Members

        public int Compare(NFNode First, NFNode Second)
        {
            if (First.ReferencedOn != null)
            {
                if (Second.ReferencedOn != null)
                {
                    // Negates the date comparison, so the newest date comes first, and a dated
                    // First against an undated Second gives -1, putting undated nodes at the end.
                    return -1 * First.ReferencedOn.Value.CompareTo(Second.ReferencedOn.Value);
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (Second.ReferencedOn != null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion
    }

    #endregion
}
