/*
 * Tests that SimpleCommandLineParser turns each argument matching a registered pattern into an
 * (option name, value) tuple, keeps the argument order and drops anything that no pattern matches
 * completely. Each test builds a fresh parser through Parser(), so no registrations carry over
 * between tests.
 */
using Elvobex.Presentation.WPF.Shell;
using Xunit;

namespace Elvobex.Tests.Shell
{
    public class SimpleCommandLineParserTests
    {
        // The relaunch option NFApplication.ProcessReLaunchParameters reads, and two of its start options.
        private static SimpleCommandLineParser Parser()
        {
            var parser = new SimpleCommandLineParser();
            parser.AddParser(@"/Norm(relaunch)=(VirtualUserAccessProfil)");
            parser.AddParser(@"/Norm(OpenNFMFile)=\S+");
            parser.AddParser(@"/Norm(NF6_Test)");
            return parser;
        }

        [Fact]
        public void Each_matching_argument_gives_its_option_name_and_value_in_order()
        {
            // Results follow the argument order, not the registration order. An option with no "="
            // part gets an empty string as its value.
            var options = Parser().ParseCommandLine(new[] { "/NormOpenNFMFile=C:\\a.nfm", "/NormNF6_Test", "/Normrelaunch=VirtualUserAccessProfil" });

            Assert.Equal(new[]
            {
                System.Tuple.Create("OpenNFMFile", "C:\\a.nfm"),
                System.Tuple.Create("NF6_Test", ""),
                System.Tuple.Create("relaunch", "VirtualUserAccessProfil")
            }, options);
        }

        [Fact]
        public void Arguments_that_match_no_option_whole_are_skipped()
        {
            // The skipped cases are a value other than the one fixed alternative, text before the
            // slash, a trailing suffix and a bare file name. So a pattern has to cover the
            // argument from its first character to its last.
            Assert.Empty(Parser().ParseCommandLine(new[] { "/Normrelaunch=Other", "x/NormNF6_Test", "/NormNF6_Test2", "file.nfm" }));
        }
    }
}
