using System;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NativeMessaging
{
    /// <summary>
    /// Base of a browser's native messaging host: reads the browser's length-prefixed JSON messages
    /// from standard input, writes the manifest and registers it for the browser.
    /// </summary>
    public abstract class Host
    {
        private readonly Browser _browser;

        private readonly bool _sendConfirmationReceipt;

        protected Host(Browser browser, bool sendConfirmationReceipt = true)
        {
            _browser = browser;
            _sendConfirmationReceipt = sendConfirmationReceipt;
        }

        /// <summary>
        /// The name the extension connects with; also the manifest's "name" and the registry key's name.
        /// </summary>
        public abstract string Hostname { get; }

        /// <summary>
        /// The manifest is written beside the host's executable.
        /// </summary>
        public string ManifestPath
        {
            get { return Path.Combine(Path.GetDirectoryName(ExecutablePath), Hostname + ".json"); }
        }

        /// <summary>
        /// Each browser looks for its hosts under its own key of the current user.
        /// </summary>
        private string RegistryKeyPath
        {
            get
            {
                switch (_browser)
                {
                    case Browser.Chrome:
                        return @"Software\Google\Chrome\NativeMessagingHosts\" + Hostname;
                    case Browser.Firefox:
                        return @"Software\Mozilla\NativeMessagingHosts\" + Hostname;
                    default:
                        return @"Software\Microsoft\Edge\NativeMessagingHosts\" + Hostname;
                }
            }
        }

        protected abstract void ProcessReceivedMessage(JObject data);

        /// <summary>
        /// Hands each message to ProcessReceivedMessage until the browser closes standard input.
        /// </summary>
        public void Listen()
        {
            var input = Console.OpenStandardInput();
            JObject data;
            while ((data = Read(input)) != null)
            {
                ProcessReceivedMessage(data);
                if (_sendConfirmationReceipt)
                {
                    SendMessage(new ResponseConfirmation(data).GetJObject());
                }
            }
        }

        /// <summary>
        /// Reads one message: a 32-bit length in native byte order, then that many bytes of UTF-8 JSON.
        /// Returns null at the end of the input.
        /// </summary>
        public static JObject Read(Stream input)
        {
            var lengthBytes = ReadExactly(input, 4);
            if (lengthBytes == null)
            {
                return null;
            }

            var messageBytes = ReadExactly(input, BitConverter.ToInt32(lengthBytes, 0));
            if (messageBytes == null)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(messageBytes));
        }

        public static void Write(Stream output, JObject data)
        {
            var messageBytes = Encoding.UTF8.GetBytes(data.ToString(Formatting.None));
            output.Write(BitConverter.GetBytes(messageBytes.Length), 0, 4);
            output.Write(messageBytes, 0, messageBytes.Length);
            output.Flush();
        }

        public void SendMessage(JObject data)
        {
            Write(Console.OpenStandardOutput(), data);
        }

        public void GenerateChromeManifest(string description, string[] allowedOrigins)
        {
            WriteManifest(new Manifest(Hostname, description, ExecutablePath, allowedOrigins));
        }

        public void GenerateFirefoxManifest(string description, string[] allowedExtensions)
        {
            WriteManifest(new ManifestForFirefox(Hostname, description, ExecutablePath, allowedExtensions));
        }

        public void Register()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
            {
                key.SetValue(string.Empty, ManifestPath);
            }
        }

        public bool IsRegistered()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath))
            {
                return key != null;
            }
        }

        public void UnRegister()
        {
            if (!IsRegistered())
            {
                throw new NotRegisteredWithChromeException(Hostname);
            }

            Registry.CurrentUser.DeleteSubKeyTree(RegistryKeyPath);
        }

        private static string ExecutablePath
        {
            get { return Uri.UnescapeDataString(new UriBuilder(Assembly.GetEntryAssembly().CodeBase).Path); }
        }

        private void WriteManifest(object manifest)
        {
            File.WriteAllText(ManifestPath, JsonConvert.SerializeObject(manifest, Formatting.Indented));
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = input.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return null;
                }

                read += n;
            }

            return buffer;
        }
    }
}
