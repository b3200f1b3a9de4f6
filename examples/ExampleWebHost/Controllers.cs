using System.Security.Claims;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using OpenIddict.Server.AspNetCore;
using Selravik.Core.Web.Controllers;
using Selravik.Core.Web.Models;
using Selravik.Core.Web.Models.Options;
using static OpenIddict.Abstractions.OpenIddictConstants;

namespace ExampleWebHost;

/// <summary>Serves api/options/... with the core options.</summary>
public class OptionsController : OptionsControllerBase<CoreValidationOptions, CoreSecurityOptions, CoreHousekeepingOptions>;

/// <summary>
/// The token endpoint's passthrough (/connect/token) for the client-credentials grant; OpenIddict has already checked the
/// client's id and secret. Other grants belong to the users module, which this host does not load.
/// </summary>
[AllowAnonymous]
public class TokenController(IApplicationInformation applicationInformation) : Controller
{
    [HttpPost("~/connect/token")]
    public IActionResult Exchange()
    {
        var request = HttpContext.GetOpenIddictServerRequest() ?? throw new InvalidOperationException("The OpenIddict server request cannot be retrieved.");
        if (!request.IsClientCredentialsGrantType())
        {
            return Forbid(new Microsoft.AspNetCore.Authentication.AuthenticationProperties(new Dictionary<string, string?>
            {
                [OpenIddictServerAspNetCoreConstants.Properties.Error] = Errors.UnsupportedGrantType
            }), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
        }

        var identity = new ClaimsIdentity(OpenIddictServerAspNetCoreDefaults.AuthenticationScheme, Claims.Name, Claims.Role);
        identity.SetClaim(Claims.Subject, request.ClientId).SetClaim(Claims.ClientId, request.ClientId);
        // the bearer validation of this host expects its own audience
        identity.SetAudiences(applicationInformation.ConnectionStringName);
        identity.SetDestinations(_ => [Destinations.AccessToken]);
        return SignIn(new ClaimsPrincipal(identity), OpenIddictServerAspNetCoreDefaults.AuthenticationScheme);
    }
}
