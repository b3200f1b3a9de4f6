using System;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Responses;

/// <summary>
/// Holds either a Value on success or an Error on failure; Succeeded tells which one applies.
/// </summary>
[UsedImplicitly]
public class ResultResponse<TErrorType, TValue> : IResultValueResponse<TValue>, IResultErrorResponse<TErrorType> where TErrorType : Enum
{
    public bool Succeeded { get; set; }

    public TValue? Value { get; set; }

    public ResponseError<TErrorType>? Error { get; set; }
}
