/*
 * An exception that keeps the failed HttpResponseMessage. StatusCode is read from it, so the
 * response passed in must not be null.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Selravik.Core.Services
{
    public class HttpRequestFailedException : Exception
    {
        public HttpRequestFailedException(HttpResponseMessage response, string message)
            : base(message)
        {
            Response = response;
        }

        public HttpResponseMessage Response { get; }

        public HttpStatusCode StatusCode => Response.StatusCode;
    }
}
