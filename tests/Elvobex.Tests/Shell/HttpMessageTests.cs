/*
 * Checks the message and response types on their own, without HTTP. An attach body is parsed into
 * a Hashtable the way Json.NET does and read through FromMessage. A response is taken through
 * ToJson, serialized and read back.
 */
using System.Collections;
using Elvobex.Presentation.WPF.Shell.Code.Extentions;
using Elvobex.Presentation.WPF.Shell.Http;
using Newtonsoft.Json;
using Xunit;

namespace Elvobex.Tests.Shell
{
    public class HttpMessageTests
    {
        [Fact]
        public void Attach_message_as_the_Office_plugin_posts_it_is_read_field_by_field()
        {
            // JSON numbers come in as long: each int field is converted; a field left out keeps its default.
            var json = "{\"AttachmentType\":1,\"AttachAction\":4,\"SourceUri\":\"C:\\\\a.pdf\",\"PostDeleteSource\":false," +
                       "\"TitleText\":\"A\",\"AttachmentTargetType\":2,\"TargetValue1\":\"n1\",\"Page\":3,\"RelationColumnIndex\":7,\"SelectNewNode\":true}";
            var msg = AttachToProjectMessage.FromMessage(JsonConvert.DeserializeObject<Hashtable>(json));

            Assert.Equal(1, msg.AttachmentType);
            Assert.Equal(4, msg.AttachAction);
            Assert.Equal("C:\\a.pdf", msg.SourceUri);
            Assert.False(msg.PostDeleteSource);
            Assert.Equal(2, msg.AttachmentTargetType);
            Assert.Equal(3, msg.Page);
            Assert.Equal(7, msg.RelationColumnIndex);
            Assert.True(msg.SelectNewNode);
            Assert.Null(msg.TargetValue2);
            Assert.False(msg.ExcerptIsReadOnly);
        }

        [Fact]
        public void A_body_that_is_no_object_gives_no_message()
        {
            // Only a Hashtable is read; null or any other object gives null instead of throwing.
            Assert.Null(AttachToProjectMessage.FromMessage(null));
            Assert.Null(AttachToProjectMessage.FromMessage("text"));
        }

        [Fact]
        public void Response_is_written_as_the_object_the_plugin_reads()
        {
            // ToJson's output, once serialized and read back as the response type, must carry
            // HResult unchanged: -3 goes in and -3 comes out.
            var written = JsonConvert.SerializeObject(new AttachToProjectResponse { HResult = -3 }.ToJson());
            Assert.Equal(-3, JsonConvert.DeserializeObject<AttachToProjectResponse>(written).HResult);
        }
    }
}
