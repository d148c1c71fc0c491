/*
 * Entry point that builds the Edge native messaging host and acts on a command-line switch. It
 * registers the host after generating its manifest, unregisters it, or by default listens for
 * messages. Any exception from these steps is appended, with its stack trace, to a per-day log
 * file under the common application data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SyneRen.EdgeChromium.NativeMessagingHost
{
    class Program
    {
        /// <summary>
        /// The date in the file name is fixed when the class is first used, so a long-running
        /// listener keeps writing to the file named for the day it started.
        /// </summary>
        internal static string LogFilename = Path.Combine(
            Environment.GetFolderPath(
                Environment.SpecialFolder.CommonApplicationData,
                Environment.SpecialFolderOption.None), $@"Elvobex 8\Logs\{DateTime.Now:yyyyMMdd}_NFEdgeChromiumPluginError.txt");

        private static string[] AllowedOrigins = new string[] { "chrome-extension://EXTENSION_ID_PLACEHOLDER/" };
        private static string Description = @"Elvobex Manager Native Messaging Host for Edge (Chromium)";

        public static string AssemblyLoadDirectory
        {
            get
            {
                // CodeBase is a file URI, and UriBuilder.Path keeps escapes such as %20 for a
                // space, so the path is unescaped before its directory is taken.
                var uri = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
                var path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        public static string AssemblyExecuteablePath
        {
            get
            {
                var uri = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
                return Uri.UnescapeDataString(uri.Path);
            }
        }

        private static void Main(string[] args)
        {
            try
            {
                var host = new NativeMessagingHostForEdgeChromium(LogFilename);
                
                // Switches must match a whole argument exactly; if both are given, register wins
                // because it is checked first.
                if (args.Contains("--register"))
                {
                    host.GenerateChromeManifest(Description, AllowedOrigins);
                    host.Register();
                }
                else if (args.Contains("--unregister"))
                {
                    host.UnRegister();
                }
                else
                {
                    host.Listen();
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(LogFilename, 
                    $"{DateTime.Now}-Exception in NativeMessagingHostForEdgeChromium:\n{ex.GetType().Name}{ex.Message}\n{ex.StackTrace.ToString()}\n\n");

                // Only one level of inner exception is logged; any exception nested deeper is not
                // written.
                if (ex.InnerException != null)
                {
                    File.AppendAllText(LogFilename, 
                        $"Inner Exception in NativeMessagingHostForEdgeChromium:\n{ex.InnerException.Message}\n{ex.InnerException.StackTrace.ToString()}\n\n");
                }
            }
        }
    }
}
