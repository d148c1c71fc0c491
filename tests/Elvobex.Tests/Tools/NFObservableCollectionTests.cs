/*
 * Checks that NFObservableCollection.Sort reorders items in place by a key selector, with either a
 * direction or a comparer, and reports the change only as Move events. The handler records every
 * CollectionChanged action from both sorts, so a Reset or a Remove/Add pair from either sort would
 * fail the last assertion.
 */
namespace Elvobex.Tests.Tools
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using Elvobex.Tools;
    using Xunit;

    /// <summary>Lists sorted in place, so bound views move their rows instead of rebuilding.</summary>
    public class NFObservableCollectionTests
    {
        [Fact]
        public void SortingMovesTheItemsIntoOrder()
        {
            var list = new NFObservableCollection<string>(new[] { "c", "a", "d", "b" });
            var actions = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => actions.Add(e.Action);

            list.Sort(x => x, ListSortDirection.Descending);
            Assert.Equal(new[] { "d", "c", "b", "a" }, list.ToArray());

            list.Sort(x => x, Comparer<string>.Default);
            Assert.Equal(new[] { "a", "b", "c", "d" }, list.ToArray());
            Assert.All(actions, a => Assert.Equal(NotifyCollectionChangedAction.Move, a));
        }

        [Fact]
        public void SortingOrdersRepeatedItems()
        {
            // Repeated keys must end up next to each other. Because the equal items are identical
            // strings, this test cannot show whether they keep their original order.
            var list = new NFObservableCollection<string>(new[] { "a", "b", "b", "a" });

            list.Sort(x => x, ListSortDirection.Ascending);
            Assert.Equal(new[] { "a", "a", "b", "b" }, list.ToArray());
        }
    }
}
