/*
 * Checks NFWildcardRegex's rules through IsMatch and Matches. '*' covers characters up to a blank
 * but not across it, '?' covers exactly one character, and other characters such as '.' match only
 * themselves. A pattern must match a whole word, so text inside a longer word does not count.
 */
namespace Elvobex.Tests.Tools
{
    using Elvobex.Tools;
    using Xunit;

    /// <summary>Wildcards: "*" is any run of non-blank characters, "?" one, the rest literal, at word bounds.</summary>
    public class NFWildcardRegexTests
    {
        [Fact]
        public void StarSpansOneWordAndQuestionMarkOneCharacter()
        {
            Assert.True(NFWildcardRegex.IsMatch("see report_2020.pdf here", "report*.pdf"));
            Assert.False(NFWildcardRegex.IsMatch("report 2020.pdf", "report*.pdf"));
            Assert.True(NFWildcardRegex.IsMatch("Akte rot", "r?t"));
            Assert.False(NFWildcardRegex.IsMatch("Akte rt", "r?t"));
        }

        [Fact]
        public void OtherCharactersAreLiteralAndMatchOnlyWholeWords()
        {
            Assert.False(NFWildcardRegex.IsMatch("axb", "a.b"));
            Assert.False(NFWildcardRegex.IsMatch("Vertrag", "trag"));
            // Matches returns every whole-word hit, here both occurrences.
            Assert.Equal(2, NFWildcardRegex.Matches("a.b und a.b", "a.b").Count);
        }
    }
}
