/*
 * Checks that ConvertToTxt hands nfrtf text without an RTF header back unchanged, and gives an
 * empty string for an image type or for blank HTML.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using Xunit;

namespace Elvobex.Tests.Infrastructure
{
    public class NFTextConverterTests
    {
        [Fact]
        public void ConvertToTxt_TakesRtfWithoutHeaderAsPlainAndGivesNothingForUnknownOrEmptyInput()
        {
            Assert.Equal("already plain", NFTextConverter.ConvertToTxt("application/nfrtf", "already plain"));
            Assert.Equal("", NFTextConverter.ConvertToTxt("image/png", "{\\rtf1 x}"));
            Assert.Equal("", NFTextConverter.ConvertToTxt("text/html", "  "));
        }
    }
}
