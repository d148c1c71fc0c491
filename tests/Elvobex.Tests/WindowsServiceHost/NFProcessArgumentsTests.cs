/*
 * Checks how NFProcessArguments.In_Process turns command line switches into its Out_ events.
 * Dispatch subscribes a recorder to every event before calling In_Process, then returns the order
 * in which the events fired.
 */
namespace Elvobex.Tests.WindowsServiceHost
{
    using System.Collections.Generic;
    using Elvobex.WindowsServiceHost.Arguments;
    using Xunit;

    public class NFProcessArgumentsTests
    {
        private static List<string> Dispatch(params string[] args)
        {
            var calls = new List<string>();
            var arguments = new NFProcessArguments();
            arguments.Out_RunAsService += () => calls.Add("service");
            arguments.Out_Install += () => calls.Add("install");
            arguments.Out_Uninstall += () => calls.Add("uninstall");
            arguments.Out_Start += () => calls.Add("start");
            arguments.Out_Stop += () => calls.Add("stop");
            arguments.Out_Run += () => calls.Add("run");
            arguments.In_Process(args);
            return calls;
        }

        [Fact]
        public void SwitchesRunInTheirOrderCaseInsensitivelyAndUnknownOnesAreIgnored()
        {
            // Events fire once per switch, in argument order, and switches match regardless of
            // case. "/unknown" raises no event.
            Assert.Equal(new[] { "install", "start", "stop", "uninstall", "run" }, Dispatch("/INSTALL", "/start", "/unknown", "/Stop", "/uninstall", "/run"));
        }

        [Fact]
        public void NoArgumentRunsAsAServiceAndAnyArgumentDoesNot()
        {
            Assert.Equal(new[] { "service" }, Dispatch());
            // Only an empty argument list raises Out_RunAsService; an unrecognised switch raises
            // no event at all.
            Assert.Empty(Dispatch("/unknown"));
        }
    }
}
