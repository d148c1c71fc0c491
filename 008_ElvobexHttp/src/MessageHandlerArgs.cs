/*
 * Carries one POST request to the MessageReceived handlers: the URL path and parsed body go in,
 * and a handler-set ResponseObject comes out.
 */
using System;

namespace Elvobex.Http
{
    public class MessageHandlerArgs
    {
        public String Path { get; }
        public object MessageObject { get; }
        public object ResponseObject { get; set; }
        /// <summary>
        /// Resource, Input and Output are other names for the same three values, not separate
        /// state.
        /// </summary>
        public string Resource => Path;
        public object Input => MessageObject;
        public object Output { get => ResponseObject; set => ResponseObject = value; }
        public System.Net.HttpListenerContext HttpListenerContext { get; set; }

        public MessageHandlerArgs(string path, object messageObject)
        {
            Path = path;
            MessageObject = messageObject;
        }
    }
}
