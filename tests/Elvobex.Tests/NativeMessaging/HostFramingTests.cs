/*
 * Checks Host.Write and Host.Read. Each JSON message is written as a four-byte length followed by
 * its UTF-8 text. Messages read back in the order written, and Read returns null once the stream
 * ends or a message is cut short.
 */
namespace Elvobex.Tests.NativeMessaging
{
    using System;
    using System.IO;
    using System.Text;
    using global::NativeMessaging;
    using Newtonsoft.Json.Linq;
    using Xunit;

    public class HostFramingTests
    {
        [Fact]
        public void MessagesAreLengthPrefixedUtf8JsonReadBackInOrderUntilTheEnd()
        {
            var stream = new MemoryStream();
            Host.Write(stream, new JObject { ["Title"] = "Größe" });
            Host.Write(stream, new JObject { ["Command"] = "attachtolist" });
            var bytes = stream.ToArray();

            // The prefix counts bytes, not characters: ö and ß each take two bytes in UTF-8.
            // BitConverter reads it in the machine's byte order.
            Assert.Equal(Encoding.UTF8.GetByteCount("{\"Title\":\"Größe\"}"), BitConverter.ToInt32(bytes, 0));
            stream.Position = 0;
            Assert.Equal("Größe", (string)Host.Read(stream)["Title"]);
            Assert.Equal("attachtolist", (string)Host.Read(stream)["Command"]);
            Assert.Null(Host.Read(stream));
        }

        [Fact]
        public void ATruncatedMessageEndsTheInput()
        {
            var stream = new MemoryStream();
            Host.Write(stream, new JObject { ["Command"] = "attachtolist" });
            // Three bytes are cut from the end, so the prefix promises more bytes than the stream
            // holds.
            var truncated = new MemoryStream(stream.ToArray(), 0, (int)stream.Length - 3);

            Assert.Null(Host.Read(truncated));
        }
    }
}
