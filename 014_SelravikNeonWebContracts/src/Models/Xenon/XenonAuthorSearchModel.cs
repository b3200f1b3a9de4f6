/*
 * Init-only record pairing an author's display name with a user id.
 */
namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public record XenonAuthorSearchModel
    {
        public required string DisplayName { get; init; }
        public required string XenonUserId { get; init; }
    }
}
