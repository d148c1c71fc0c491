/*
 * Picks one mode from the command-line arguments: register (after building a manifest with the
 * description and allowed origins), unregister, or, by default, listen through the host. Any
 * exception from these calls is appended to a log file in the common application data folder, and
 * that same path is passed to the host.
 */
namespace SyneRen.Chrome.NativeMessagingHost
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Main program class.
    /// </summary>
    internal class Program
    {
        private static string[] AllowedOrigins = new string[]
                                                     {
                                                         "chrome-extension://EXTENSION_ID_PLACEHOLDER/"
                                                     };

        private static string Description = "Elvobex Manager Native Messaging Host for Google Chrome";

        /// <summary>
        /// Static, so the yyyyMMdd stamp is fixed once when the class initializes; a process that
        /// runs past midnight keeps writing to the first day's file.
        /// </summary>
        private static string LogFilename = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            $@"Elvobex 8\Logs\{DateTime.Now:yyyyMMdd}_NFChromePluginError.txt");

        /// <summary>
        /// Gets the assembly load directory.
        /// </summary>
        /// <value>
        /// The assembly load directory.
        /// </value>
        public static string AssemblyLoadDirectory
        {
            get
            {
                // CodeBase is a file URI whose path is percent-escaped, so it is unescaped to turn
                // sequences such as %20 back into spaces.
                var urib = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(urib.Path));
            }
        }

        /// <summary>
        /// Gets the assembly executeable path.
        /// </summary>
        /// <value>
        /// The assembly executeable path.
        /// </value>
        public static string AssemblyExecuteablePath
        {
            get
            {
                var urib = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
                return Uri.UnescapeDataString(urib.Path);
            }
        }

        /// <summary>
        /// Defines the entry point of the application.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private static void Main(string[] args)
        {
            try
            {
                var processor = new NativeMessagingHostForGoogleChrome(LogFilename);
                // --register is tested first, so if both flags are passed, only registration runs.
                if (args.Contains("--register"))
                {
                    // The manifest is generated before Register is called.
                    processor.GenerateChromeManifest(Description, AllowedOrigins);
                    processor.Register();
                }
                else if (args.Contains("--unregister"))
                {
                    processor.UnRegister();
                }
                else
                {
                    // Listening is the default whenever neither flag is present, including when
                    // there are no arguments at all.
                    processor.Listen();
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText(
                    LogFilename,
                    $"Exception in NativeMessagingHostForGoogleChrome:\n{ex.Message}\n{ex.StackTrace}\n\n");
            }
        }
    }
}
