/*
 * An exception that carries the HTTP status code of a failed service call along with its message;
 * only the constructor sets the code.
 */
using System;
using System.Net;

namespace Elvobex.Client.Core.DataServices
{
    public class ServiceCallException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }

        public ServiceCallException(string message, HttpStatusCode statusCode): base(message)
        {
            this.StatusCode = statusCode;
        }
    }
}
