using System.Net;

namespace Selravik.Core.Contracts.Models
{
    public class StringResponse
    {
        /// <summary>
        /// Initializes new instance of <see cref="StringResponse"/>
        /// </summary>
        /// <param name="response">Raw response</param>
        /// <param name="httpResponse">HTTP response object</param>
        public StringResponse(string response, HttpResponseMessage httpResponse)
            : this(response, httpResponse.StatusCode,
                  httpResponse.Headers.ToDictionary(x => x.Key, x => x.Value.First()))
        { }

        /// <summary>
        /// Initializes new instance of <see cref="StringResponse"/>
        /// This constructor is provided mostly for
        /// serialization and possible testing purposes.
        /// For all other cases please, use constructors
        /// or other static methods with argument
        /// <see cref="HttpResponseMessage"/> to build the instance.
        /// </summary>
        /// <param name="response">Raw response</param>
        /// <param name="statusCode">The status code of the HTTP response</param>
        /// <param name="headers">Response headers</param>
        public StringResponse(string response, HttpStatusCode? statusCode = null,
            Dictionary<string, string>? headers = null)
        {
            Response = response;
            StatusCode = statusCode ?? HttpStatusCode.OK;
            Headers = headers ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Raw response
        /// </summary>
        public string Response { get; }

        /// <summary>
        /// Response status code
        /// </summary>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Response headers
        /// </summary>
        public Dictionary<string, string> Headers { get; }

        /// <summary>
        /// Lets a StringResponse be passed where a string is expected; a null instance throws here
        /// rather than yielding null.
        /// </summary>
        public static implicit operator string(StringResponse stringResponse)
        {
            return stringResponse.Response;
        }
    }
}
