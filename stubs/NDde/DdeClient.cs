// Stand-in for NDde's DdeClient. DDE is a Windows message protocol between running programs and is not rebuilt:
// Connect finds no server and throws DdeException, as NDde does when the service is not running.
using System;
using System.Text;

namespace NDde
{
    public class DdeException : Exception
    {
        public DdeException(string message) : base(message) { }
    }

    public class DdeContext
    {
        public Encoding Encoding { get; set; } = Encoding.Default;
    }
}

namespace NDde.Client
{
    public class DdeClient : IDisposable
    {
        public DdeClient(string service, string topic)
        {
            Service = service;
            Topic = topic;
        }

        public string Service { get; }
        public string Topic { get; }
        public DdeContext Context { get; } = new DdeContext();
        public bool IsConnected { get; private set; }

        public void Connect()
        {
            throw new DdeException("The client failed to connect: no DDE server '" + Service + "' with topic '" + Topic + "'.");
        }

        public void Execute(string command, int timeout)
        {
            if (!IsConnected)
                throw new DdeException("The client is not connected.");
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
