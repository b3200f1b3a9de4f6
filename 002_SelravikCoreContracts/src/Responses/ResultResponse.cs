/*
 * Response that may hold a value, an error, or both. There is no factory here, so the caller must
 * set Succeeded, which otherwise stays false.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Responses;

[UsedImplicitly]
public class ResultResponse<TErrorType, TValue> : IResultValueResponse<TValue>, IResultErrorResponse<TErrorType> where TErrorType : Enum
{
    public bool Succeeded { get; set; }

    public TValue? Value { get; set; }

    public ResponseError<TErrorType>? Error { get; set; }

    /// <summary>
    /// Same form as ResultErrorResponse.ToJson: camelCase, nulls left out, enums as text.
    /// </summary>
    public string ToJson(bool indented = false)
    {
        // JsonStringEnumConverter covers every enum in the graph, so enums inside Value are
        // written as names too, not only TErrorType; a null Value is left out.
        var options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = indented,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };
        return JsonSerializer.Serialize(this, options);
    }
}
