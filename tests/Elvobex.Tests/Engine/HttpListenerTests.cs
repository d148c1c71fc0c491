namespace Elvobex.Tests.Engine
{
    using System.Net;
    using Elvobex.Http;
    using System.Collections;
    using Xunit;

    public class HttpListenerTests
    {
        [Fact]
        public void PostReachesTheRegisteredHandlerAndUnansweredPostIs501()
        {
            var listener = new NFHttpListener(20091);
            listener.MessageReceived += (sender, args) =>
            {
                if (args.Path == "/echo")
                {
                    args.ResponseObject = new { Got = ((Hashtable)args.MessageObject)["Name"] };
                }
            };
            listener.StartListen();
            try
            {
                using (var client = new WebClient())
                {
                    Assert.Equal("ELVOBEX HTTP Server", client.DownloadString("http://localhost:20091/"));
                    Assert.Equal("{\"Got\":\"Anna\"}", client.UploadString("http://localhost:20091/echo", "{\"Name\":\"Anna\"}"));
                    var ex = Assert.Throws<WebException>(() => client.UploadString("http://localhost:20091/other", "{}"));
                    Assert.Equal(HttpStatusCode.NotImplemented, ((HttpWebResponse)ex.Response).StatusCode);
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
