namespace Elvobex.Tests.Engine
{
    using System.Net;
    using Elvobex.Presentation.WPF.Shell.Http;
    using Newtonsoft.Json;
    using Xunit;

    public class HttpListenerTests
    {
        [Fact]
        public void Listener_answers_with_the_registered_handlers_501_where_none_answers_and_500_for_a_body_that_is_no_JSON()
        {
            // localhost, as the listener's prefix names it. The Manager's message processor registers its handlers on the listener at port 20001, as it does at start.
            var processor = new HttpMessageProcessor();
            processor.Initialize();
            try
            {
                using (var client = new WebClient())
                {
                    Assert.Equal("ELVOBEX HTTP Server", client.DownloadString("http://localhost:20001/"));
                    Assert.True(JsonConvert.DeserializeObject<PingResponse>(client.UploadString("http://localhost:20001/ping", "{}")).Result);
                    var ex = Assert.Throws<WebException>(() => client.UploadString("http://localhost:20001/nothing", "{}"));
                    Assert.Equal(HttpStatusCode.NotImplemented, ((HttpWebResponse)ex.Response).StatusCode);
                }
                // A body that is no JSON object is answered at once with an error status, not left to the client's timeout.
                var request = (HttpWebRequest)WebRequest.Create("http://localhost:20001/ping");
                request.Method = "POST";
                request.Timeout = 10000;
                using (var body = request.GetRequestStream())
                    body.Write(new[] { (byte)'{' }, 0, 1);
                var malformed = Assert.Throws<WebException>(() => request.GetResponse());
                Assert.Equal(WebExceptionStatus.ProtocolError, malformed.Status);
                Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)malformed.Response).StatusCode);
            }
            finally
            {
                processor.Dispose();
            }
        }
    }
}
