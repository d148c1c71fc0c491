namespace Elvobex.Tests.EdgeBridge
{
    using System.Text;
    using Xunit;

    /// <summary>
    /// Starts the Edge desktop bridge from its Main (its WinForms message loop needs a display: Xvfb) and plays the
    /// browser's app service over standard input, one request a line.
    /// </summary>
    public class EdgeDesktopBridgeTests
    {
        private static (int ExitCode, string Output) Run(params string[] requests)
        {
            return ProgramRunner.Run("SyneRenEdgeDesktopBridge", string.Empty, Encoding.UTF8.GetBytes(string.Join("\n", requests) + "\n"), display: true);
        }

        [Fact]
        public void EachRequestIsHandledAndQuitEndsTheBridge()
        {
            var attach = "{\"Command\":\"AttachToList\",\"SourceType\":\"juris\",\"Url\":\"https://example.org/\",\"Title\":\"t\",\"SelectedText\":\"\",\"PdfFilename\":\"\",\"MetaDataPayload\":\"\"}";

            var (exitCode, output) = Run(attach, "{\"Command\":\"quit\"}");

            Assert.Equal(0, exitCode);
            Assert.Contains("Connection established", output);
            Assert.Contains("Received message 'message' with value '" + attach + "'", output);
        }

        [Fact]
        public void ARequestThatIsNoJsonObjectEndsTheBridgeWithAnError()
        {
            var (exitCode, _) = Run("[\"Command\"]");

            Assert.NotEqual(0, exitCode);
        }
    }
}
