/*
 * Extends ObservableCollection so its items can be sorted in place. Each Sort overload builds a
 * sorted order with LINQ, then ApplySort moves items one at a time with Move. Bound views
 * therefore see a series of Move notifications instead of a rebuilt collection. UpdateCollection
 * instead raises one Reset, so listeners reread everything.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Elvobex.Tools
{
    /// <summary>
    /// Subclass of ObservableCollectio that allows sorting and additional features
    /// </summary>
    public class NFObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Initialization
        /// </summary>
        public NFObservableCollection()
        {
        }

        /// <summary>
        /// Wrapping a given list of T
        /// </summary>
        public NFObservableCollection(List<T> List) : base(List)
        {
        }

        /// <summary>
        /// Wrapping a given yield return of T
        /// </summary>
        public NFObservableCollection(IEnumerable<T> Collection) : base(Collection)
        {
        }

        /// <summary>
        /// When overriding method of ObservableCollection, will force XAML to databind items
        /// </summary>
        public void UpdateCollection()
        {
            // A Reset tells bound views to discard what they show and re-enumerate the whole
            // collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// To be called in a XAML Binding, will sort the content of underlying ObservableCollection without rebuilding the structure - Overload
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> KeySelector, ListSortDirection Direction)
        {
            // A Direction outside the two named values matches no case, and the order stays
            // unchanged.
            switch (Direction)
            {
                case ListSortDirection.Ascending:
                    {
                        // OrderBy is stable, so items with equal keys keep their current relative
                        // order.
                        ApplySort(Items.OrderBy(KeySelector));
                        break;
                    }

                case ListSortDirection.Descending:
                    {
                        ApplySort(Items.OrderByDescending(KeySelector));
                        break;
                    }
            }
        }

        /// <summary>
        /// To be called in a XAML Binding, will sort the content of underlying ObservableCollection without rebuilding the structure - Overload
        /// </summary>
        public void Sort<TKey>(Func<T, TKey> KeySelector, IComparer<TKey> Comparer)
        {
            // A null Comparer makes OrderBy fall back to the default comparer for TKey.
            ApplySort(Items.OrderBy(KeySelector, Comparer));
        }

        /// <summary>
        /// Called from different overloads, will move the items of the undlerying list around
        /// </summary>
        private void ApplySort(IEnumerable<T> SortedItems)
        {
            // The sorted order must be captured before any Move, because moving changes Items,
            // which the deferred LINQ query would otherwise still be reading.
            var SortedItemsList = SortedItems.ToList();

            // Invariant: the positions before NewIndex already hold the sorted prefix. For
            // example, [c,a,b] with target [a,b,c]: a at 1 moves to 0 giving [a,c,b], then b at 2
            // moves to 1 giving [a,b,c].
            for (int NewIndex = 0; NewIndex < SortedItemsList.Count; NewIndex++)
            {
                // The search can start at NewIndex because earlier slots are already settled.
                // Among equal items the first one found is taken, which leaves the order
                // unaffected.
                int OldIndex = NewIndex;
                while (!EqualityComparer<T>.Default.Equals(this[OldIndex], SortedItemsList[NewIndex])) OldIndex++;
                Move(OldIndex, NewIndex);
            }
        }
    }
}
