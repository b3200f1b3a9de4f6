/*
 * Drives the request pipeline that CommonStartup builds through the shared WebTestHost fixture and
 * its in-process test server. It covers error translation, headers, validation, SPA serving,
 * localization, options, authorization and the client token exchange. Requests carry claims in the
 * X-Test-Claims header, which the host turns into signed-in user u-1, and a request with no claims
 * is anonymous. One fixture serves every test in the class, so the log list and the stored
 * OpenIddict client carry over between tests.
 */
using System.Net;
using System.Security.Authentication;
using System.Text.Json;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.DevExpress.Services;
using Selravik.Core.EntityFrameworkCore.Services;
using Selravik.Core.Http;
using Selravik.Core.TaskScheduler.Services;
using Selravik.Core.Web.Helpers;
using Selravik.Core.Web.Localization;
using Selravik.Core.Web.Services;
using Selravik.Core.Web.Services.HangfireJobs;
using Selravik.Core.Web.Services.OpenIddict;
using Selravik.Core.Web.Services.Organization;
using Selravik.Core.Web.Services.ApiValidation;
using Selravik.Core.Web.Services.ApiValidation.Models;
using Xunit;

namespace Selravik.Core.Tests.Web;

[Collection("Global state")]
public class PipelineTests : IClassFixture<WebTestHost>
{
    private readonly WebTestHost _host;

    public PipelineTests(WebTestHost host) => _host = host;

    /// <summary>
    /// Claims, when given, are a comma-separated list of claim types, each issued with the value
    /// true.
    /// </summary>
    private Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, string? claims = null) =>
        _host.Client.SendAsync(_host.Request(method, url, claims));

    [Fact]
    public async Task ErrorMiddleware_AnswersHttpExceptionServiceExceptionAndOtherErrors()
    {
        // An HttpException becomes a problem+json response with its own status, title and detail.
        var http = await SendAsync(HttpMethod.Get, "/api/test/http-error");
        Assert.Equal(HttpStatusCode.Conflict, http.StatusCode);
        Assert.Equal("application/problem+json", http.Content.Headers.ContentType?.MediaType);
        var problem = JsonDocument.Parse(await http.Content.ReadAsStringAsync()).RootElement;
        Assert.Equal("Conflict", problem.GetProperty("title").GetString());
        Assert.Equal("already there", problem.GetProperty("detail").GetString());

        // A ServiceException is answered with 200 and an error body. The description is the
        // repository's format string filled with the exception's argument, and the type is the
        // enum name.
        var service = await SendAsync(HttpMethod.Get, "/api/test/service-error");
        Assert.Equal(HttpStatusCode.OK, service.StatusCode);
        var error = JsonDocument.Parse(await service.Content.ReadAsStringAsync()).RootElement.GetProperty("error");
        Assert.Equal("'item 7' was not found.", error.GetProperty("description").GetString());
        Assert.Equal("NotFound", error.GetProperty("type").GetString());

        // Any other exception ends as a plain 500.
        var crash = await SendAsync(HttpMethod.Get, "/api/test/crash");
        Assert.Equal(HttpStatusCode.InternalServerError, crash.StatusCode);
    }

    [Fact]
    public async Task ResponseHeaders_ApiGetsNoCacheAndSecurityHeaders()
    {
        var response = await SendAsync(HttpMethod.Get, "/api/test/validated?value=2");
        // The exact Cache-Control text and frame option are checked on an API route. For the
        // content security policy, only its presence is checked.
        Assert.Equal("no-cache, max-age=0", response.Headers.CacheControl?.ToString());
        Assert.Equal("sameorigin", response.Headers.GetValues("X-Frame-Options").Single());
        Assert.True(response.Headers.Contains("Content-Security-Policy"));
    }

    [Fact]
    public async Task ModelValidationFilter_RejectsInvalidArguments()
    {
        Assert.Equal(HttpStatusCode.OK, (await SendAsync(HttpMethod.Get, "/api/test/validated?value=5")).StatusCode);
        // 50 lies outside Range(1, 10), and the failed validation comes back as a 500, not a 400.
        Assert.Equal(HttpStatusCode.InternalServerError, (await SendAsync(HttpMethod.Get, "/api/test/validated?value=50")).StatusCode);
    }

    [Fact]
    public async Task Spa_ServesIndexWithBaseHRefAndAnswers404ForMissingFiles()
    {
        // A deep client route under the base path gets index.html, with the placeholder base href
        // replaced by the configured /app/.
        var index = await SendAsync(HttpMethod.Get, "/app/some/route");
        Assert.Equal(HttpStatusCode.OK, index.StatusCode);
        const string expected = "<base href=\"/app/\"><app-root>Zürich</app-root>";
        Assert.Equal(expected, await index.Content.ReadAsStringAsync());
        // Zürich makes the UTF-8 byte count larger than the character count, so this catches a
        // Content-Length taken from the string length.
        Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(expected), index.Content.Headers.ContentLength);

        // A missing script file gets 404, not the index page.
        Assert.Equal(HttpStatusCode.NotFound, (await SendAsync(HttpMethod.Get, "/app/missing.js")).StatusCode);
    }

    [Fact]
    public async Task Localization_EndpointAnswersAndLibraryResourcesAreEmbedded()
    {
        var response = await SendAsync(HttpMethod.Get, "/api/localizations?lang=de-CH&module=LibWeb");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal(JsonValueKind.Object, JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.ValueKind);

        // Built directly, outside the host. The library modules resolve for English and fr-CH,
        // while asking for the Neon module throws.
        var service = new TestLocalizationService(NullLogger<CoreLocalizationService>.Instance);
        Assert.NotNull(service.GetResourcesCached("en", LocalizationModule.LibCore));
        Assert.NotNull(service.GetResourcesCached("fr-CH", LocalizationModule.LibWeb));
        Assert.ThrowsAny<Exception>(() => service.GetResourcesCached("en", LocalizationModule.Neon));
    }

    [Fact]
    public async Task Options_AnonymousAndAuthorizedUsers()
    {
        var anonymous = JsonDocument.Parse(await (await SendAsync(HttpMethod.Get, "/api/options/anonymous-users")).Content.ReadAsStringAsync()).RootElement;
        Assert.Equal("Selravik Backend", anonymous.GetProperty("productName").GetString());

        // users exist: anonymous callers get nothing, signed-in users get the bound options
        Assert.Equal(HttpStatusCode.NoContent, (await SendAsync(HttpMethod.Get, "/api/options/authorized-users")).StatusCode);
        var authorized = await SendAsync(HttpMethod.Get, "/api/options/authorized-users", "is_admin");
        var claims = JsonDocument.Parse(await authorized.Content.ReadAsStringAsync()).RootElement.GetProperty("claims");
        // The value comes from ClaimSettings:MultipleRoleSelectionEnabled in the host
        // configuration.
        Assert.True(claims.GetProperty("multipleRoleSelectionEnabled").GetBoolean());
    }

    [Fact]
    public async Task DataGrid_PingNeedsAHumanUserAndExportIsLogged()
    {
        // No claims gives 401. is_client is signed in but is not a human-user claim, so it gets
        // 403. is_org_admin is one of the host's human-user claims, so it gets 200.
        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(HttpMethod.Post, "/api/data-grid/ping")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await SendAsync(HttpMethod.Post, "/api/data-grid/ping", "is_client")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await SendAsync(HttpMethod.Post, "/api/data-grid/ping", "is_org_admin")).StatusCode);

        var export = await SendAsync(HttpMethod.Post, "/api/data-grid/log-grid-export?exportName=users&fileFormat=xlsx", "is_admin");
        Assert.Equal(HttpStatusCode.OK, export.StatusCode);
        // The host's logger adds to this list under the same lock, so reading it stays consistent
        // while a request may still be logging.
        lock (_host.Logs.Messages)
            Assert.Contains("User 'u-1' exported data of grid 'users' in format 'xlsx'.", _host.Logs.Messages);
    }

    [Fact]
    public void CommonStartup_RegistersTheServicesOfTheLowerPartsAndJobs()
    {
        using var scope = _host.Host.Services.CreateScope();
        // GetRequiredService throws if any of these is not registered.
        foreach (var type in new[] { typeof(IHttpClientHelpers), typeof(ILogEntryDxDataGridManager), typeof(ILogCleanupManager), typeof(IOrganizationScope),
                     typeof(IDxDataGridDataSourcePatcher), typeof(IExecuteSqlCommandService), typeof(IHangfireServerManager) })
            Assert.NotNull(scope.ServiceProvider.GetRequiredService(type));
    }

    [Fact]
    public void ApiRegistrationValidator_ComparesClientEndpointsWithTheBackend()
    {
        using var scope = _host.Host.Services.CreateScope();
        var validator = scope.ServiceProvider.GetRequiredService<IApiRegistrationValidator>();
        ApiEndpointInClientApplication Endpoint(string method, string path) => new() { HttpMethod = method, ApiPath = path };

        // crash is a live GET route and old carries [Obsolete], so it counts as deprecated. gone
        // has no route at all. The revocation endpoint is not in TestController yet still counts
        // as existing.
        var result = validator.ValidateApi([
            Endpoint("GET", "/api/test/crash"), Endpoint("GET", "/api/test/old"), Endpoint("GET", "/api/test/gone"), Endpoint("POST", "/connect/revocation")]);

        Assert.Equal([ApiEndpointValidationResult.ApiEndpointIsOk, ApiEndpointValidationResult.ApiEndpointIsDeprecated,
            ApiEndpointValidationResult.ApiEndpointIsNotFound, ApiEndpointValidationResult.ApiEndpointIsOk], result.Items.Select(i => i.ValidationResult));
        Assert.True(result.HasNotFoundEndpoints());
        // With CheckIfClientAppIsNewerThanBackend on, a client version far above the backend's
        // counts as too new and a very low one does not.
        Assert.True(validator.IsClientApplicationVersionTooNew("999.0.0"));
        Assert.False(validator.IsClientApplicationVersionTooNew("0.1"));
    }

    [Fact]
    public async Task TokenEndpoint_IssuesTheStoredClientATokenThatTheBearerValidationAccepts()
    {
        // Stores the OpenIddict client application with the secret the right token provider sends,
        // in a scope closed before any request.
        using (var scope = _host.Host.Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<IClientApplicationManager>().ConfigureOpenIddictApplicationAsync("client-secret");
        var server = _host.Host.GetTestServer();

        // A wrong secret makes the exchange fail with AuthenticationException.
        await Assert.ThrowsAsync<AuthenticationException>(() => new ClientTokenProvider(server, "wrong").GetTokenAsync());
        var token = await new ClientTokenProvider(server, "client-secret").GetTokenAsync();

        // Without an Authorization header the request stays with the test scheme, has no claims
        // and is refused.
        Assert.Equal(HttpStatusCode.Unauthorized, (await SendAsync(HttpMethod.Get, "/api/test/signed-in")).StatusCode);
        // With the bearer token the request is validated as a JWT, and the controller returns the
        // token's sub, the client id, as a JSON string.
        var request = new HttpRequestMessage(HttpMethod.Get, "/api/test/signed-in") { Headers = { Authorization = new("Bearer", token) } };
        var response = await _host.Client.SendAsync(request);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Equal("\"client.application\"", await response.Content.ReadAsStringAsync());
    }

    private sealed record ClientSettings(string ServerUrl, string ClientId, string ClientSecret, bool AllowSelfSignedCertificates) : IAccessTokenSettings;

    /// <summary>The client side of the exchange, as 005 does it, against this test server.</summary>
    private sealed class ClientTokenProvider(TestServer server, string secret)
        : AccessTokenProviderBase(_ => server.CreateClient(), NullLogger<AccessTokenProviderBase>.Instance)
    {
        protected override Task<IAccessTokenSettings> GetSettingsAsync() =>
            Task.FromResult<IAccessTokenSettings>(new ClientSettings("http://localhost", "client.application", secret, false));
    }
}
