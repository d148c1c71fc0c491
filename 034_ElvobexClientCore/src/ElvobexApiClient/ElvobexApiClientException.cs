/*
 * Lets callers read the HTTP status code of a failed API call along with its message.
 */
using System;
using System.Net;

namespace Elvobex.Client.Core.ElvobexApiClient
{
    public class ElvobexApiClientException : Exception
    {
        public ElvobexApiClientException(string message, HttpStatusCode statusCode)
            : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
