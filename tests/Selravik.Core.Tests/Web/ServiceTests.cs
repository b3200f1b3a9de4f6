/*
 * Unit-tests web-layer services without a running host: authorization policies, current-user
 * checks, the organization scope, the per-path authentication scheme, the CRUD manager base and
 * the QR code generator. Each test builds what it needs by hand. A DefaultHttpContext plays the
 * request, and the repository uses an in-memory SQLite database.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Selravik.Core.Contracts.Authorization;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.EntityFrameworkCore;
using Selravik.Core.Services;
using Selravik.Core.Web.Extensions;
using Selravik.Core.Web.Services;
using Selravik.Core.Web.Services.Authentication;
using Selravik.Core.Web.Services.Organization;
using Selravik.Core.Web.Startup;
using Xunit;

namespace Selravik.Core.Tests.Web;

public class AuthorizationTests
{
    /// <summary>
    /// Builds a new container on every call, with policies for the VpClaims claims and with
    /// administrator and organization administrator as human users. It then checks the policy for a
    /// user whose listed claims all have the value true. The Test authentication type makes the
    /// identity count as authenticated.
    /// </summary>
    private static async Task<bool> IsAllowedAsync(string policy, params string[] claims)
    {
        var services = new ServiceCollection().AddLogging();
        services.AddAuthorization(typeof(VpClaims), new ConfigureClaimOptions { HumanUserClaims = [VpClaims.IsAdmin, VpClaims.IsOrganizationAdmin] });
        var authorization = services.BuildServiceProvider().GetRequiredService<IAuthorizationService>();
        var user = new ClaimsPrincipal(new ClaimsIdentity(claims.Select(c => new Claim(c, "true")), "Test"));
        return (await authorization.AuthorizeAsync(user, policy)).Succeeded;
    }

    [Fact]
    public async Task PolicyProvider_ClaimOrAndAllHumanUsers()
    {
        Assert.True(await IsAllowedAsync(VpClaims.IsAdmin, VpClaims.IsAdmin));
        Assert.False(await IsAllowedAsync(VpClaims.IsAdmin, VpClaims.IsOrganizationAdmin));

        // A policy named "a OR b" passes with either claim, and naming an unknown claim in it
        // throws InvalidOperationException rather than failing the check.
        Assert.True(await IsAllowedAsync("is_admin OR is_client", VpClaims.IsClient));
        Assert.False(await IsAllowedAsync("is_admin OR is_client", VpClaims.IsOrganizationAdmin));
        await Assert.ThrowsAsync<InvalidOperationException>(() => IsAllowedAsync("is_admin OR no_such_claim", VpClaims.IsAdmin));

        // The all-human-users policy passes for a configured human-user claim and fails for the
        // client claim.
        Assert.True(await IsAllowedAsync("#ALL_HUMAN_USERS_POLICY#", VpClaims.IsOrganizationAdmin));
        Assert.False(await IsAllowedAsync("#ALL_HUMAN_USERS_POLICY#", VpClaims.IsClient));
    }

    [Fact]
    public void CurrentUser_PartnerAdminWhoIsAlsoOrganizationAdminAdministersPartnersAndOwnOrganization()
    {
        // The id claims hold JSON arrays. Partner administration covers organization 5 and
        // organization administration covers 9, while another id such as 7 is refused.
        var user = new ClaimsPrincipal(new ClaimsIdentity([new Claim("is_partner_admin", "true"), new Claim("partner_organization_ids", "[5]"),
            new Claim("is_org_admin", "true"), new Claim("organization_ids", "[9]")], "Test"));
        var accessor = new HttpContextAccessor { HttpContext = new DefaultHttpContext { User = user } };
        var service = new CurrentUserService(accessor, new CurrentOrganizationId(accessor));

        Assert.True(service.CanCurrentUserAdministerOrganizationWithId(5));
        Assert.True(service.CanCurrentUserAdministerOrganizationWithId(9));
        Assert.False(service.CanCurrentUserAdministerOrganizationWithId(7));
    }

    [Fact]
    public async Task OrganizationScope_RestoresCallerWhenAServiceCannotBeResolved()
    {
        var user = new ClaimsPrincipal(new ClaimsIdentity([new Claim("sub", "u1")], "Test"));
        var accessor = new HttpContextAccessor { HttpContext = new DefaultHttpContext { User = user } };
        var currentOrganization = new CurrentOrganizationId(accessor);
        currentOrganization.SetOrganizationIdInCurrentContext(new OrganizationId(9));
        // An empty service provider makes resolving IOrganizationScope inside the scope fail.
        var scope = new OrganizationScope(new ServiceCollection().BuildServiceProvider(), new OrganizationPermissionService(accessor, currentOrganization), currentOrganization);

        await Assert.ThrowsAsync<InvalidOperationException>(() => scope.DangerouslyProcessInOrganizationScopeAsync<IOrganizationScope>(new OrganizationId(5), _ => Task.CompletedTask));

        // After the failure the caller's organization 9 is current again and the user's claims are
        // unchanged, so the scope undoes its switch on error.
        Assert.Equal(new OrganizationId(9), currentOrganization.GetOrganizationIdFromCurrentContext());
        Assert.Equal(["sub"], user.Claims.Select(c => c.Type));
    }

    /// <summary>
    /// /apix only begins with the characters /api and is no /api segment, so it gets the cookie
    /// scheme. Upper-case /API still counts as an API path.
    /// </summary>
    [Theory]
    [InlineData("/api/users", "Bearer")]
    [InlineData("/apix", "Identity.Application")]
    [InlineData("/API/users", "Bearer")]
    public async Task RouteAuthenticationScheme_ChosenByPath(string path, string expectedScheme)
    {
        var options = new AuthenticationOptions();
        options.AddScheme("Bearer", b => b.HandlerType = typeof(TestAuthHandler));
        options.AddScheme(IdentityConstants.ApplicationScheme, b => b.HandlerType = typeof(TestAuthHandler));
        var accessor = new HttpContextAccessor { HttpContext = new DefaultHttpContext { Request = { Path = path } } };

        var provider = new RouteAuthenticationSchemeProvider(accessor, Options.Create(options));

        // The same scheme comes back for authenticating and for challenging.
        Assert.Equal(expectedScheme, (await provider.GetDefaultAuthenticateSchemeAsync())?.Name);
        Assert.Equal(expectedScheme, (await provider.GetDefaultChallengeSchemeAsync())?.Name);
    }
}

public class CrudAndQrTests
{
    public record ItemModel(int Id, string Name);

    /// <summary>
    /// Minimal manager. It copies only the name onto the entity, maps an entity to a model by id
    /// and name, and describes an entity by its name.
    /// </summary>
    private sealed class ItemManager(IRepository<ItemEntity> repository, ICurrentUserService currentUser)
        : CrudManagerBase<ItemEntity, ItemModel>(repository, currentUser, NullLogger.Instance)
    {
        protected override string EntityTypeName => "Item";
        protected override Task AssignPropertiesAsync(ItemModel from, ItemEntity to)
        {
            to.Name = from.Name;
            return Task.CompletedTask;
        }
        protected override ItemModel ToModel(ItemEntity entity) => new(entity.Id, entity.Name);
        protected override string GetEntityDescription(ItemEntity entity) => entity.Name;
    }

    [Fact]
    public async Task CrudManagerBase_CreatesReadsUpdatesAndDeletes()
    {
        using var connection = new SqliteConnection("DataSource=:memory:");
        connection.Open();
        await using var db = new WebTestDbContext(new DbContextOptionsBuilder<WebTestDbContext>().UseSqlite(connection).Options);
        db.Database.EnsureCreated();
        var repository = new Repository<ItemEntity, WebTestDbContext, int>(db, NullLogger.Instance);
        // Neither accessor has an HttpContext, so there is no current user on any call.
        var manager = new ItemManager(repository, new Selravik.Core.Web.Services.CurrentUserService(new HttpContextAccessor(), new Selravik.Core.Web.Services.Organization.CurrentOrganizationId(new HttpContextAccessor())));

        // Trace: "first" is created, renamed and deleted. Only the two created together remain,
        // and reading the deleted id throws InvalidOperationException.
        var id = await manager.CreateAsync(new ItemModel(0, "first"));
        await manager.CreateManyAsync([new ItemModel(0, "second"), new ItemModel(0, "third")]);
        await manager.UpdateAsync(id, new ItemModel(id, "renamed"));
        Assert.Equal("renamed", (await manager.GetAsync(id)).Name);

        await manager.DeleteAsync(id);
        Assert.Equal(["second", "third"], (await manager.GetAllAsync()).Select(m => m.Name).Order());
        await Assert.ThrowsAsync<InvalidOperationException>(() => manager.GetAsync(id));
    }

    [Fact]
    public void QrCodeGenerator_ReturnsHtmlWithSvg()
    {
        // The generator returns a full HTML document with the code as inline SVG.
        var html = new QrCodeGeneratorService().GetQrCodeAsHtml("https://127.0.0.1/device/42");
        Assert.StartsWith("<!DOCTYPE html>", html);
        Assert.Contains("<svg", html);
    }
}
