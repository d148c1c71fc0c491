/*
 * Receives JSON messages from Firefox through the NativeMessaging base host and forwards each one
 * to a ZendeRelProxy. ProcessReceivedMessage creates a new proxy for every message and overwrites
 * the field. When Create returns null, it appends a line to the log file given to the constructor
 * and drops the message.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using NativeMessaging;
using SyneRen.Shared.NativeMessaging.ZendeRelProxy;

namespace SyneRen.Firefox.NativeMessagingHost
{
  public class NativeMessagingHostForMozillaFirefox : NativeMessaging.Host
  {
    /// <summary>
    /// This value is handed to the base constructor together with Browser.Firefox, and false turns
    /// off the base's confirmation receipt.
    /// </summary>
    private const bool SendConfirmationReceipt = false;

    public NativeMessagingHostForMozillaFirefox(string logFilename) : base(NativeMessaging.Browser.Firefox, SendConfirmationReceipt)
    {
      _logFilename = logFilename;
    }

    private ZendeRelProxy _zendeRelProxy = null;

    private readonly string _logFilename = string.Empty;

    public override string Hostname
    {
      get
      {
        return "com.elvobex.nativemessaginghostformozillafirefox";
      }
    }

    protected override void ProcessReceivedMessage(JObject data)
    {
      _zendeRelProxy = ZendeRelProxy.Create();
      if (_zendeRelProxy == null)
      {
        File.AppendAllText(_logFilename, "No running Elvobex Manager process.\n\n");
        return;
      }
      _zendeRelProxy.Attach(data);
    }

    private string GetDownloadPath()
    {
      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
    }
  }
}
