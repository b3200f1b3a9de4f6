/*
 * Carries an error enum value with format arguments plus logging, status-code and problem-details
 * hints; the constructor collects nested service exceptions of the same enum type so several
 * errors can travel together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Contracts.Error;

/// <summary>
/// An expected error of one error enum; Args fill the placeholders of the error text.
/// Service exceptions inside an AggregateException (or a service exception as inner exception) become InnerExceptions.
/// </summary>
public class ServiceException<TErrorType> : Exception, IServiceException where TErrorType : Enum
{
    public ServiceException(TErrorType errorType, params object[] args)
        : this(errorType, null, args) { }

    public ServiceException(TErrorType errorType, Exception? exception, params object[] args)
        : base(errorType.ToString(), exception)
    {
        ErrorType = errorType;
        // An explicit null passed for the params array becomes an empty array, so Args is never
        // null.
        Args = args ?? Array.Empty<object>();
        // Only service exceptions of this same TErrorType are kept; any other inner exception, or
        // differently typed ones inside an aggregate, are left out of this list.
        InnerExceptions = exception switch
        {
            AggregateException aggregate => aggregate.InnerExceptions.OfType<ServiceException<TErrorType>>().ToArray(),
            ServiceException<TErrorType> inner => new[] { inner },
            _ => Array.Empty<ServiceException<TErrorType>>()
        };
    }

    public TErrorType ErrorType { get; }

    public object[] Args { get; }

    public IEnumerable<ServiceException<TErrorType>> InnerExceptions { get; }

    public LogLevel LogLevel { get; init; } = LogLevel.Warning;

    public bool LogStackTrace { get; init; }

    public int? HttpStatusCode { get; init; }

    public ProblemDetails? ProblemDetails { get; init; }

    public Type GetErrorType() => typeof(TErrorType);

    public bool HasProblemDetails() => ProblemDetails != null;

    /// <summary>
    /// Throws when no problem details were set, so check HasProblemDetails first.
    /// </summary>
    public ProblemDetails GetProblemDetails() => ProblemDetails ?? throw new InvalidOperationException("no problem details");
}
