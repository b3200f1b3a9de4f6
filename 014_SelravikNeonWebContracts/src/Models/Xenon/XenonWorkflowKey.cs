/*
 * Keys a workflow row by keyword and an optional author id.
 */
namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public record XenonWorkflowKey
    {
        public required string Keyword { get; init; }
        public string AuthorUserId
        {
            // Empty reads as null, yet record equality still compares the stored field.
            get => _authorUserId == "" ? null : _authorUserId;
            init => _authorUserId = value;
        }
        private readonly string? _authorUserId;
    }
}
