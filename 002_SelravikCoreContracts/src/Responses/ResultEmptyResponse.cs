/*
 * Response carrying only a success flag; Success returns a new instance marked succeeded on each
 * access.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using JetBrains.Annotations;
using Selravik.Core.Contracts.JsonConverters;

namespace Selravik.Core.Contracts.Responses;

[UsedImplicitly]
public class ResultEmptyResponse : IResultResponse
{
    public bool Succeeded { get; set; }

    public static IResultResponse Success => new ResultEmptyResponse { Succeeded = true };
}
