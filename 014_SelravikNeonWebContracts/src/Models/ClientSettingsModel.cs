/*
 * Extends the client-visible settings record with an API key, which defaults to an empty string.
 */
namespace Selravik.Neon.Web.Contracts.Models;

public record ClientSettingsModel : ClientSettingsModelForClient
{
    public string ApiKey { get; set; } = "";
}
