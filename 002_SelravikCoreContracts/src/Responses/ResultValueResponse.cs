/*
 * Success response holding a value; Return sets Succeeded to true even when the value passed is
 * null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using JetBrains.Annotations;

namespace Selravik.Core.Contracts.Responses;

[UsedImplicitly]
public class ResultValueResponse<TValue> : IResultValueResponse<TValue>
{
    public TValue? Value { get; set; }

    public bool Succeeded { get; set; }

    public static IResultValueResponse<TValue> Return(TValue value)
    {
        return new ResultValueResponse<TValue>{ Succeeded = true, Value = value };
    }
}
