/*
 * Entry point that installs, removes or runs the Firefox native messaging host, depending on the
 * command-line switches. With --register it first writes the Firefox manifest with the description
 * and allowed extension IDs, and then registers it. With --unregister it removes the registration,
 * and any other arguments start listening for messages. Any exception is appended to a daily log
 * file, with its message and stack trace.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.IO;

namespace SyneRen.Firefox.NativeMessagingHost
{
  class Program
  {
    static string[] AllowedExtensions = { "zenderel@elvobex.de" };
    static string Description = "Elvobex Manager Native Messaging Host for Mozilla Firefox";
    /// <summary>
    /// The yyyyMMdd stamp is fixed once when the type initializes, so one process keeps writing to
    /// a single file even after midnight.
    /// </summary>
    static string LogFilename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), $@"Elvobex 8\Logs\{DateTime.Now.ToString("yyyyMMdd")}_NFFirefoxPluginError.txt");

    public static string AssemblyLoadDirectory
    {
      get
      {
        UriBuilder uri = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
        return Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path));
      }
    }

    public static string AssemblyExecuteablePath
    {
      get
      {
        UriBuilder uri = new UriBuilder(Assembly.GetEntryAssembly().CodeBase);
        return Uri.UnescapeDataString(uri.Path);
      }
    }

    static void Main(string[] args)
    {
      try
      {
        NativeMessagingHostForMozillaFirefox nativeMessagingHostForMozillaFirefox = new NativeMessagingHostForMozillaFirefox(LogFilename);
        // --register is checked before --unregister, so passing both switches registers.
        if (args.Contains("--register"))
        {
          nativeMessagingHostForMozillaFirefox.GenerateFirefoxManifest(Description, AllowedExtensions);
          nativeMessagingHostForMozillaFirefox.Register();
        }
        else if (args.Contains("--unregister"))
        {
          nativeMessagingHostForMozillaFirefox.UnRegister();
        }
        else
        {
          nativeMessagingHostForMozillaFirefox.Listen();
        }
      }
      catch (Exception e)
      {
        string log = "Exception in NativeMessagingHostForMozillaFirefox:\n" + e.Message + "\n" + e.StackTrace.ToString() + "\n\n";
        File.AppendAllText(LogFilename, log);
      }
    }
  }
}
