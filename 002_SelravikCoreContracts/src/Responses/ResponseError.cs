/*
 * Error payload typed by an enum, with format arguments, text, nested inner errors and exception
 * details as strings. Type starts at the enum's zero value.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Contracts.Responses;

public class ResponseError<TErrorType>() where TErrorType : Enum
{
    public TErrorType Type { get; set; }

    public object[] Arguments { get; set; } = Array.Empty<object>();

    public string? Description { get; set; }

    public List<ResponseError<TErrorType>> InnerErrors { get; set; } = new();

    public string? Exception { get; set; }

    public string? ExceptionType { get; set; }
}
