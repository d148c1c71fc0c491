/*
 * Receives each JSON message from the Edge host base class and hands it to a newly created
 * ZendeRelProxy. When no proxy can be created, it appends a line to the log file and drops the
 * message.
 */
using Newtonsoft.Json.Linq;
using SyneRen.Shared.NativeMessaging;
using SyneRen.Shared.NativeMessaging.ZendeRelProxy;
using System.IO;

namespace SyneRen.EdgeChromium.NativeMessagingHost
{
    public class NativeMessagingHostForEdgeChromium : NativeMessaging.Host
    {
        /// <summary>
        /// Passed to the base constructor together with the browser kind; it is fixed at false for
        /// this host.
        /// </summary>
        private const bool SendConfirmationReceipt = false;
        private ZendeRelProxy _zendeRelProxy;
        private readonly string _logFilename = string.Empty;

        public NativeMessagingHostForEdgeChromium(string logFilename)
           : base(NativeMessaging.Browser.Edge, SendConfirmationReceipt)
        {
            _logFilename = logFilename;
        }

        public override string Hostname
        {
            get { return "com.elvobex.nativemessaginghostforedgechromium"; }
        }

        protected override void ProcessReceivedMessage(JObject data)
        {
            // A new proxy is created for every message, so the field always holds the proxy for
            // the latest message.
            _zendeRelProxy = ZendeRelProxy.Create();

            if (_zendeRelProxy == null)
            {
                File.AppendAllText(_logFilename, "No runnung Elvobex Manager process.\n\n");
                return;
            }

            _zendeRelProxy.Attach(data);
        }
    }
}
