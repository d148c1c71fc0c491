/*
 * Runs each browser host program as a separate process through ProgramRunner, once for each row of
 * Hosts. One test registers and then unregisters a host. It checks the manifest written next to
 * the exe and the registry key, which Mono keeps as files under HOME. The other test feeds one
 * framed message on standard input and checks the host's log for the day.
 */
namespace Elvobex.Tests.NativeMessaging
{
    using System;
    using System.IO;
    using System.Text;
    using global::NativeMessaging;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// Starts each browser host's exe under Mono as the browser or the installer would, with its own HOME so that
    /// Mono's file-backed registry stays in a temporary folder.
    /// </summary>
    public class HostProgramTests
    {
        /// <summary>
        /// Each row holds, in order: the program name, the host name, the key path below
        /// CurrentUser, the manifest property listing the allowed callers, and the log name part.
        /// Both tests take their parameters in this order.
        /// </summary>
        public static readonly object[][] Hosts =
        {
            new object[] { "NativeMessagingHostForGoogleChrome", "com.elvobex.nativemessaginghostforgooglechrome", "software/google/chrome/nativemessaginghosts", "allowed_origins", "NFChromePluginError" },
            new object[] { "NativeMessagingHostForEdgeChromium", "com.elvobex.nativemessaginghostforedgechromium", "software/microsoft/edge/nativemessaginghosts", "allowed_origins", "NFEdgeChromiumPluginError" },
            new object[] { "NativeMessagingHostForMozillaFirefox", "com.elvobex.nativemessaginghostformozillafirefox", "software/mozilla/nativemessaginghosts", "allowed_extensions", "NFFirefoxPluginError" },
        };

        private static string ExePath(string program) => ProgramRunner.ExePath(program);

        private static void Run(string program, string home, string argument, byte[] input = null) => ProgramRunner.Run(program, argument, input, home);

        [Theory]
        [MemberData(nameof(Hosts))]
        public void RegisterWritesTheManifestAndUnregisterTakesTheKeyBack(string program, string hostname, string keyPath, string originsName, string logName)
        {
            // A fresh HOME for each run, so the registry files start out empty.
            var home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The key folder Mono's file-backed registry uses: HOME/.mono/registry/CurrentUser,
            // then the key path and the host name as folders.
            var key = Path.Combine(home, ".mono/registry/CurrentUser", keyPath, hostname);
            // The manifest is expected beside the exe, named after the host name.
            var manifestPath = Path.Combine(Path.GetDirectoryName(ExePath(program)), hostname + ".json");

            Run(program, home, "--register");

            var manifest = JObject.Parse(File.ReadAllText(manifestPath));
            Assert.Equal(hostname, (string)manifest["name"]);
            Assert.Equal("stdio", (string)manifest["type"]);
            Assert.Equal(ExePath(program), (string)manifest["path"]);
            Assert.NotEmpty((JArray)manifest[originsName]);
            // The key's values.xml must contain the manifest's path.
            Assert.Contains(manifestPath, File.ReadAllText(Path.Combine(key, "values.xml")));

            Run(program, home, "--unregister");

            // After --unregister the key's folder itself is gone.
            Assert.False(Directory.Exists(key));
        }

        [Theory]
        [MemberData(nameof(Hosts))]
        public void AMessageWithNoRunningManagerIsLoggedAndEndOfInputEndsTheHost(string program, string hostname, string keyPath, string originsName, string logName)
        {
            // The installer creates the log folder on Windows; here the test does.
            var logFolder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elvobex 8", "Logs")).FullName;
            // The log name is the day in yyyyMMdd form followed by the host's log name. The file
            // is deleted first, so the check only sees text from this run.
            var log = Path.Combine(logFolder, $"{DateTime.Now:yyyyMMdd}_{logName}.txt");
            File.Delete(log);
            var message = new MemoryStream();
            // AttachToList from a juris source with an empty payload. No Manager process is
            // running, so the host can only log that.
            Host.Write(message, new JObject { ["Command"] = "AttachToList", ["SourceType"] = "Juris", ["Url"] = "https://example.org/", ["MetaDataPayload"] = "" });

            // An empty argument asks neither for register nor unregister, so the host serves
            // standard input. Standard input holds only this one message, and the test relies on
            // the host stopping at the end of input.
            Run(program, Path.GetTempPath(), string.Empty, message.ToArray());

            Assert.Contains("Elvobex Manager process", File.ReadAllText(log));
        }
    }
}
