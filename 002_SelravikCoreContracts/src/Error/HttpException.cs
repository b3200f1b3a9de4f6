using System;
using System.Net;

namespace Selravik.Core.Contracts.Error;

/// <summary>
/// Answered as a problem-details response with the given status code.
/// </summary>
public class HttpException(HttpStatusCode httpStatusCode, string title, string detail) : Exception(detail)
{
    public HttpStatusCode HttpStatusCode { get; } = httpStatusCode;

    public string Title { get; } = title;

    public bool LogStackTrace { get; init; } = true;
}
