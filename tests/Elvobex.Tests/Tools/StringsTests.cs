namespace Elvobex.Tests.Tools
{
    using Elvobex.Tools;
    using Xunit;

    /// <summary>The texts of the screens come from the resources embedded for Elvobex.Tools.Strings.</summary>
    public class StringsTests
    {
        [Fact]
        public void AStringPropertyReadsItsEmbeddedResource()
        {
            Assert.Equal("ODER", Strings.NFSearchViewModel_OnAction__ODER_3);
        }
    }
}
