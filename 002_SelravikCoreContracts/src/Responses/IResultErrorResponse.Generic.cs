/*
 * Error response whose Error is typed by an enum, which the where TErrorType : Enum constraint
 * enforces.
 */
using System;

namespace Selravik.Core.Contracts.Responses
{
    public interface IResultErrorResponse<TErrorType> : IResultErrorResponse
        where TErrorType : Enum
    {
        ResponseError<TErrorType> Error { get; }
    }
}
