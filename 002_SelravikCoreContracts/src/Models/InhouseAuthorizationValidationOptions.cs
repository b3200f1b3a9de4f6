/*
 * Validation audience setting; RequireHttps is on unless set otherwise.
 */
namespace Selravik.Core.Contracts.Models;

public class InhouseAuthorizationValidationOptions
{
    public string? Audience { get; set; }

    public bool RequireHttps { get; set; } = true;
}
