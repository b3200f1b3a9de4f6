/*
 * An error payload with a required title and detail and an optional status code.
 */
namespace Selravik.Core.Contracts.Error;

public class ProblemDetails
{
    public required string Title { get; init; }
    public required string Detail { get; init; }
    public int? StatusCode { get; init; }
}
