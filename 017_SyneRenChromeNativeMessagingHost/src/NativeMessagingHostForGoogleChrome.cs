namespace SyneRen.Chrome.NativeMessagingHost
{
    using System.IO;
    using Newtonsoft.Json.Linq;
    using SyneRen.Shared.NativeMessaging.ZendeRelProxy;
    using NativeMessaging;

    /// <summary>
    /// Native Messaging Host process for the Elvobex Chrome Plugin.
    /// </summary>
    public class NativeMessagingHostForGoogleChrome : Host
    {
        /// <summary>
        /// Passed to the base constructor, so the host sends no receipt back to the browser after
        /// each message.
        /// </summary>
        private const bool SendConfirmationReceipt = false;

        private ZendeRelProxy _zendeRelProxy;

        private readonly string _logFilename = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="NativeMessagingHostForGoogleChrome"/> class.
        /// </summary>
        /// <param name="logFilename">The log filename.</param>
        public NativeMessagingHostForGoogleChrome(string logFilename)
            : base(Browser.Chrome, SendConfirmationReceipt)
        {
            this._logFilename = logFilename;
        }

        /// <summary>
        /// Gets the hostname.
        /// </summary>
        /// <value>
        /// The hostname.
        /// </value>
        public override string Hostname
        {
            get
            {
                // Must match the host name the extension connects with and the name written by
                // registration.
                return "com.elvobex.nativemessaginghostforgooglechrome";
            }
        }

        /// <summary>
        /// Processes the received message.
        /// </summary>
        /// <param name="data">The data.</param>
        protected override void ProcessReceivedMessage(JObject data)
        {
            // A new proxy is created for every message, so a manager started after this host is
            // still found.
            this._zendeRelProxy = ZendeRelProxy.Create();
            if (this._zendeRelProxy == null)
            {
                // When no manager is running the message is dropped; only a log line records it.
                File.AppendAllText(this._logFilename, "No runnung Elvobex Manager process.\n" + "\n");
                return;
            }

            this._zendeRelProxy.Attach(data);
        }
    }
}
