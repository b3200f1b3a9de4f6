/*
 * Failure response holding an optional ResponseError. Failed sets Succeeded to false along with
 * the error. ToJson writes camelCase names, leaves out null properties, and handles TErrorType
 * with EnumToStringJsonConverter. Unlike ResponseError, the type requires TErrorType to be a
 * struct.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using JetBrains.Annotations;
using Selravik.Core.Contracts.JsonConverters;

namespace Selravik.Core.Contracts.Responses;

[UsedImplicitly]
public class ResultErrorResponse<TErrorType> : IResultErrorResponse<TErrorType> where TErrorType : struct, Enum
{
    public ResponseError<TErrorType>? Error { get; set; }

    public bool Succeeded { get; set; }

    public static IResultErrorResponse<TErrorType> Failed(ResponseError<TErrorType> error)
    {
        return new ResultErrorResponse<TErrorType>{ Succeeded = false, Error = error };
    }

    public string ToJson(bool indented = false)
    {
        // Options are built fresh on each call; because nulls are skipped, an error with no
        // Description or Exception writes no such keys.
        var options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = indented,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new EnumToStringJsonConverter<TErrorType>() }
        };
        return JsonSerializer.Serialize(this, options);
    }
}
