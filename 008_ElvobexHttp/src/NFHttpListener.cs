/*
 * Serves HTTP on localhost at a given port and passes JSON POST bodies to the MessageReceived
 * subscribers. StartListen starts the listener and a background loop that begins one asynchronous
 * accept at a time, then waits until a request arrives or Stop signals the shutdown event.
 * ListenerCallback handles each accepted request: it answers GET with fixed text and passes POST
 * to HandlePost. HandlePost deserializes the body into a Hashtable, lets the handlers fill
 * ResponseObject and writes that back as JSON.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Elvobex.Http
{
    public class NFHttpListener : INFHttpListener, IDisposable
    {
        public event MessageHandler MessageReceived;
        /// <summary>
        /// One a listener, so that stopping one listener does not leave a later one spinning in its accept loop.
        /// </summary>
        private readonly ManualResetEvent _shutDownEvent = new ManualResetEvent(false);
        private readonly HttpListener _Listener;
        private bool _shuttingDown;
        public HttpListenerContext HttpListenerContextToBeProcessed { get; set; }

        public NFHttpListener(int port)
        {
            _Listener = new HttpListener();
            _Listener.Prefixes.Add($"http://localhost:{port}/");
        }

        public void Start() => StartListen();

        public void StartListen()
        {
            // The listener is started before the loop task, so the loop's first BeginGetContext
            // finds it running.
            _Listener.Start();
            new TaskFactory().StartNew(() => { Listen(); });
        }

        private void Listen()
        {
            // Each pass starts one accept and blocks until that request is taken or Stop sets the
            // event. The callback then runs on another thread while the loop starts the next
            // accept.
            while (!_shuttingDown)
            {
                try
                {
                    var result = _Listener.BeginGetContext(ListenerCallback, _Listener);
                    WaitHandle.WaitAny(new[] { _shutDownEvent, result.AsyncWaitHandle });
                }
                catch (Exception ex)
                {
                    // BeginGetContext throws once the listener is no longer listening, and the
                    // loop then ends instead of retrying.
                    Console.WriteLine(ex);
                    _shuttingDown = true;
                }
            }
            Console.WriteLine("Exiting Listen");
        }

        public void Stop()
        {
            // The flag is set before the event, so the loop sees it when the event wakes it and
            // leaves. With the handlers cleared, a POST that reaches HandlePost afterwards gets
            // 501.
            MessageReceived = null;
            _shuttingDown = true;
            _shutDownEvent.Set();
            _Listener.Stop();
        }

        public void Dispose() => Stop();

        private void HandlePost(HttpListenerContext context, HttpListenerRequest request, HttpListenerResponse response)
        {
            // With no subscriber, the body is left unread and the reply is 501 with this
            // description.
            if (MessageReceived == null)
            {
                response.StatusCode = (int)HttpStatusCode.NotImplemented;
                response.StatusDescription = "Call registered but no response handled";
                return;
            }
            var jsonString = string.Empty;
            using (var br = new StreamReader(request.InputStream)) jsonString = br.ReadToEnd();
            MessageHandlerArgs args;
            try
            {
                // A blank or whitespace-only body reaches the handlers as a null MessageObject
                // instead of being parsed.
                var messageObject = string.IsNullOrWhiteSpace(jsonString) ? null : JsonConvert.DeserializeObject<System.Collections.Hashtable>(jsonString);
                // Handlers get the URL path without its query string, e.g. "/devices/1" for
                // "/devices/1?x=2", plus the context for reading headers.
                args = new MessageHandlerArgs(request.Url.AbsolutePath, messageObject) { HttpListenerContext = context };
                MessageReceived.Invoke(this, args);
            }
            catch (Exception ex)
            {
                // A body that is no JSON object, or a handler that throws, is answered at once with an error status,
                // so the client does not wait for its timeout.
                Console.WriteLine(ex);
                response.StatusCode = (int)HttpStatusCode.InternalServerError;
                return;
            }
            // Handlers answer by setting ResponseObject; if none does, the reply is 501 rather
            // than an empty 200.
            if (args.ResponseObject == null)
            {
                response.StatusCode = (int)HttpStatusCode.NotImplemented;
                response.StatusDescription = "Call registered but no response handled";
                return;
            }
            // Headers are sent on the first write (and closing the stream closes the response), so the status is
            // set before it.
            response.StatusDescription = "Ok";
            response.StatusCode = (int)HttpStatusCode.OK;
            var responseJson = JsonConvert.SerializeObject(args.ResponseObject);
            var buffer = Encoding.UTF8.GetBytes(responseJson);
            // ContentLength64 is the UTF-8 byte count, not the character count, so non-ASCII text
            // is sent whole.
            response.ContentLength64 = buffer.Length;
            var _output = response.OutputStream;
            _output.Write(buffer, 0, buffer.Length);
            _output.Close();
        }

        public void ListenerCallback(IAsyncResult result)
        {
            try
            {
                var listener = (HttpListener)result.AsyncState;
                var context = listener.EndGetContext(result);
                var request = context.Request;
                var response = context.Response;
                Console.WriteLine($"Processing {request.HttpMethod} {request.Url}");
                // The method is upper-cased so a lowercase "get" is routed like "GET". Any other
                // method gets 500 and breaks into an attached debugger.
                switch (request.HttpMethod.ToUpper())
                {
                    case "GET":
                        HandleGet(context, request, response);
                        break;
                    case "POST":
                        HandlePost(context, request, response);
                        break;
                    default:
                        response.StatusCode = (int)HttpStatusCode.InternalServerError;
                        if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                        break;
                }

                // Every routed request is closed here, which sends the reply for the HandlePost
                // paths that only set a status.
                response.Close();
            }
            catch(HttpListenerException ex)
            {
                Console.WriteLine(ex);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Any GET, whatever its path, gets the same plain text banner with status 200.
        /// </summary>
        private void HandleGet(HttpListenerContext context, HttpListenerRequest request, HttpListenerResponse response)
        {
            var buffer = Encoding.UTF8.GetBytes("ELVOBEX HTTP Server");
            response.StatusCode = (int)HttpStatusCode.OK;
            response.ContentLength64 = buffer.Length;
            var _output = response.OutputStream;
            _output.Write(buffer, 0, buffer.Length);
            _output.Close();
            response.Close();
        }
    }
}
