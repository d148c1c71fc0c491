/*
 * Tests the COinS handling of ZendeRelProxy through Proxy, a subclass that makes the protected
 * parsing, title and date helpers public. Proxy also records the AttachOperation that Attach hands
 * to AttachToList instead of acting on it. Parse turns a payload into a dictionary, and Title and
 * Date read from that dictionary. Attach takes a browser message as a JObject.
 */
namespace Elvobex.Tests.NativeMessaging
{
    using System;
    using System.Collections.Generic;
    using SyneRen.Shared.NativeMessaging.ZendeRelProxy;
    using Xunit;

    public class ZendeRelProxyTests
    {
        /// <summary>Opens the proxy's protected COinS helpers to the tests.</summary>
        private class Proxy : ZendeRelProxy
        {
            public IDictionary<string, string> Parse(string payload) => ParseCOinSPayload(payload);

            public string Title(IDictionary<string, string> coins) => GetTitleFromCOinSMetaData(coins);

            public DateTime? Date(IDictionary<string, string> coins) => GetRefDateTimeFromCOinSMetaData(coins);

            /// <summary>
            /// Set only by the AttachToList override below. It stays null until Attach dispatches.
            /// </summary>
            public AttachOperation Listed;

            /// <summary>
            /// Overriding AttachToList stops the dispatch here, so a test can read Url and
            /// MetaDataPayload off the recorded operation.
            /// </summary>
            protected override void AttachToList(AttachOperation attachOperation) => Listed = attachOperation;
        }

        private readonly Proxy _proxy = new Proxy();

        [Fact]
        public void PayloadKeysAreLowerCasedFirstWinsPlusIsSpaceAndMalformedPairsAreDropped()
        {
            // Traced: RFT.Title becomes the key rft.title with the value Foo Bar, and the later
            // rft.title is ignored. rft.date has an empty value and broken has no =, so both are
            // dropped. a=b=c has two = signs and is dropped as well.
            var coins = _proxy.Parse("RFT.Title=Foo+Bar&rft.title=Other&rft.date=&broken&a=b=c&rft.source=BGBl");

            Assert.Equal("Foo Bar", coins["rft.title"]);
            Assert.Equal("BGBl", coins["rft.source"]);
            Assert.False(coins.ContainsKey("rft.date"));
            Assert.False(coins.ContainsKey("broken"));
            Assert.False(coins.ContainsKey("a"));
        }

        [Fact]
        public void AWebPageWithoutMetaDataPayloadIsStillDispatched()
        {
            // The message has no MetaDataPayload key at all. The operation still arrives, with a
            // null payload.
            _proxy.Attach(new Newtonsoft.Json.Linq.JObject { ["Command"] = "attachToList", ["SourceType"] = "web", ["Url"] = "https://example.org/" });

            Assert.Equal("https://example.org/", _proxy.Listed.Url);
            Assert.Null(_proxy.Listed.MetaDataPayload);
        }

        [Fact]
        public void TitlesAreBuiltByFormatAndType()
        {
            // The date part of a case title uses the current culture's short date format, so the
            // expected text is built the same way.
            var date = new DateTime(2020, 3, 4).ToString("d");
            var courtCase = _proxy.Parse("rft_val_fmt=info:ofi/fmt:kev:mtx:dc&rft.type=case&rft.creator=BGH&rft.title=Urteil&rft.description=VI+ZR+1/20&rft.date=2020-03-04");
            var statute = _proxy.Parse("rft_val_fmt=info:ofi/fmt:kev:mtx:dc&rft.type=statute&rft.title=BGB&rft.source=BGBl");
            var journal = _proxy.Parse("rft_val_fmt=info:ofi/fmt:kev:mtx:journal&rft.atitle=X&rft.aufirst=A&rft.aulast=B&rft.title=J&rft.date=2020-03-04");
            var book = _proxy.Parse("rft_val_fmt=info:ofi/fmt:kev:mtx:book&rft.btitle=Kommentar&rft.aulast=Palandt");

            // Examples: a dc case joins creator, title, description and date with spaces. A
            // statute joins title and source and ends in a space. A journal gives atitle, aufirst
            // aulast and the journal title in parentheses. A book joins btitle and aulast with
            // nothing between them.
            Assert.Equal("BGH Urteil VI ZR 1/20 " + date, _proxy.Title(courtCase));
            Assert.Equal("BGB BGBl ", _proxy.Title(statute));
            Assert.Equal("X, A B (J)", _proxy.Title(journal));
            Assert.Equal("KommentarPalandt", _proxy.Title(book));
            // The dc type other yields an empty title even though rft.title is set.
            Assert.Equal("", _proxy.Title(_proxy.Parse("rft_val_fmt=info:ofi/fmt:kev:mtx:dc&rft.type=other&rft.title=T")));
            Assert.Equal(new DateTime(2020, 3, 4), _proxy.Date(journal));
            // The book payload has no rft.date, so it has no date.
            Assert.Null(_proxy.Date(book));
        }
    }
}
