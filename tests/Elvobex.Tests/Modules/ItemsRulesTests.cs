/*
 * Checks two rules of the items module without any running view. The first rule is that
 * NFItemRowViewModelSortIndexComparer orders rows by their node's SortIndex, or by the link node's
 * SortIndex for a link row. The second is that the OK commands of the URL link, juris link and new
 * tag dialogs become executable only once their field holds non-blank text. Row builds rows
 * without running a constructor, so a row has only what Row sets. The dialog test installs its
 * locator before it creates any dialog. That locator answers IEventAggregator and gives null for
 * every other service.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Module.Items;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The items module's rules: the order of the rows by sort index, and the link and tag dialogs
    /// refusing an empty field.
    /// </summary>
    public class ItemsRulesTests
    {
        /// <summary>
        /// Builds a row whose only state is its node with the given SortIndex. With LinkSortIndex
        /// it also gets a link node and IsLink, so the comparer treats it as a link row.
        /// </summary>
        private static NFItemRowViewModel Row(int SortIndex, int? LinkSortIndex = null)
        {
            // The row's services are not needed to order it: only its node and link node.
            var row = (NFItemRowViewModel)FormatterServices.GetUninitializedObject(typeof(NFItemRowViewModel));
            NFListItem node = NFListItem.GetInstance(Guid.Empty);
            node.SortIndex = SortIndex;
            row.Node = node;
            if (LinkSortIndex.HasValue)
            {
                NFListItem link = NFListItem.GetInstance(Guid.Empty);
                link.SortIndex = LinkSortIndex.Value;
                row.LinkNode = link;
                row.IsLink = true;
            }
            return row;
        }

        [Fact]
        public void Rows_are_ordered_by_sort_index_and_a_link_row_by_its_link_node()
        {
            // linked has its own SortIndex 9 but a link node with 2. It ends up between 1 and 3
            // rather than last, which shows the comparer used 2.
            NFItemRowViewModel third = Row(3), first = Row(1), linked = Row(9, LinkSortIndex: 2);
            var rows = new List<NFItemRowViewModel> { third, linked, first };

            rows.Sort(new NFItemRowViewModelSortIndexComparer());

            Assert.Equal(new[] { first, linked, third }, rows);
        }

        [Fact]
        public void A_row_without_node_has_no_place_in_the_order()
        {
            var empty = (NFItemRowViewModel)FormatterServices.GetUninitializedObject(typeof(NFItemRowViewModel));

            // A row whose Node was never set compares as 0 against a row with SortIndex 5, so it
            // neither goes before nor after it.
            Assert.Equal(0, new NFItemRowViewModelSortIndexComparer().Compare(empty, Row(5)));
        }

        /// <summary>
        /// Locator for the dialog test. Every single-instance request returns null except
        /// IEventAggregator, and requests for all instances get an empty array.
        /// </summary>
        private sealed class EmptyLocator : ServiceLocatorImplBase
        {
            /// <summary>
            /// One aggregator per locator, so every request for IEventAggregator gets the same
            /// instance.
            /// </summary>
            private readonly IEventAggregator _Events = new EventAggregator();

            protected override object DoGetInstance(Type serviceType, string key) =>
                serviceType == typeof(IEventAggregator) ? _Events : null;

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new object[0];
        }

        [Fact]
        public void Url_and_juris_links_and_a_new_tag_are_refused_with_an_empty_field()
        {
            var locator = new EmptyLocator();
            // The provider is process-wide. From here on, ServiceLocator.Current hands out this
            // locator, which is why it is set before the dialogs are made.
            ServiceLocator.SetLocatorProvider(() => locator);

            var url = new NFAddUrlLinkViewModel();
            var juris = new NFAddJurisLinkViewModel();
            var tag = new NFNewTagViewModel();
            // Each field is tried empty, then whitespace only (spaces, one space, a tab), then
            // with text. The whitespace step shows that the check looks past blanks and not just
            // at the length.
            Check(url.OkCommand, () => url.Url = "", () => url.Url = "   ", () => url.Url = "https://example.invalid/a");
            Check(juris.OkCommand, () => juris.DocumentId = "", () => juris.DocumentId = " ", () => juris.DocumentId = "KORE123");
            Check(tag.OkCommand, () => tag.Name = "", () => tag.Name = "\t", () => tag.Name = "Frist");
        }

        /// <summary>
        /// Runs the three setters in this fixed order and asks the command after each one; the
        /// CanExecute parameter is always null. Each setter only overwrites the field, so the final
        /// true shows that a refused command turns executable again.
        /// </summary>
        private static void Check(ICommand Ok, Action SetEmpty, Action SetBlank, Action SetText)
        {
            SetEmpty();
            Assert.False(Ok.CanExecute(null));
            SetBlank();
            Assert.False(Ok.CanExecute(null));
            SetText();
            Assert.True(Ok.CanExecute(null));
        }
    }
}
