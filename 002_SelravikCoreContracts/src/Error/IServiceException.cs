/*
 * Contract for exceptions that report their own error type, a log level, whether to log the stack
 * trace, an optional HTTP status code and optional problem details.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Contracts.Error
{
    public interface IServiceException
    {
        Type GetErrorType();
        LogLevel LogLevel { get; }
        bool LogStackTrace { get; }
        int? HttpStatusCode { get; }
        bool HasProblemDetails();
        ProblemDetails GetProblemDetails();
    }
}
