using System;
using Selravik.Neon.Web.Contracts.Errors;

namespace Selravik.Neon.Client.Core.Web
{
    /// <summary>
    /// An error answer of the Neon server, or a failed call to it (NetworkCommunicationError with the
    /// cause as inner exception).
    /// </summary>
    public class NeonWebException : Exception
    {
        public NeonWebException(ErrorType errorType, string message, Exception innerException = null, object[] args = null)
            : base(message, innerException)
        {
            ErrorType = errorType;
            Args = args ?? Array.Empty<object>();
        }

        public ErrorType ErrorType { get; }

        public object[] Args { get; }
    }
}
