/*
 * Token lifetimes are kept as nullable strings and are not parsed here; sliding expiration
 * defaults to false.
 */
namespace Selravik.Core.Contracts.Models;

public class InhouseAuthorizationServerOptions
{
    public string? AuthorizationCodeLifetime { get; set; }
    public string? AccessTokenLifetime { get; set; }
    public string? IdentityTokenLifetime { get; set; }
    public string? RefreshTokenLifetime { get; set; }
    public bool UseSlidingExpiration { get; set; }
}
