/*
 * Provides the web host fixture and the test doubles the web tests share. WebTestHost builds a
 * host through CommonStartup as a back end does, then moves the databases to SQLite and removes
 * the Hangfire server. It supplies local implementations for user management, database locks and
 * encryption, and adds a header-driven test scheme that passes bearer tokens on to the real JWT
 * validation. The controllers give the pipeline tests fixed routes for errors, validation,
 * deprecation and signed-in access, and ListLoggerProvider collects every log message.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Security.Claims;
using System.Text.Encodings.Web;
using Hangfire;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Selravik.Core.Contracts.Authorization;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Contracts.Models;
using Selravik.Core.EntityFrameworkCore.Database;
using Selravik.Core.EntityFrameworkCore.Entities;
using Selravik.Core.EntityFrameworkCore.Entities.Users;
using Selravik.Core.EntityFrameworkCore.Services.Locks;
using Selravik.Core.Logging.Database;
using Selravik.Core.Services;
using Selravik.Core.Web.Database;
using Selravik.Core.Web.Error;
using Selravik.Core.Web.Localization;
using Selravik.Core.Web.Models;
using Selravik.Core.Web.Models.Options;
using Selravik.Core.Web.Services;
using Selravik.Core.Web.Startup;

namespace Selravik.Core.Tests.Web;

public enum TestError { NotFound }

/// <summary>
/// Maps the error enum to a message format. {0} is filled with the argument the ServiceException
/// carries, giving 'item 7' was not found.
/// </summary>
public class TestErrorRepository : IResponseErrorRepository<TestError>
{
    public IDictionary<TestError, string> Errors { get; } = new Dictionary<TestError, string> { [TestError.NotFound] = "'{0}' was not found." };
}

/// <summary>
/// Points the application resources at this test assembly's namespace.
/// </summary>
public class TestLocalizationService(ILogger<CoreLocalizationService> logger) : CoreLocalizationService(logger)
{
    protected override string ApplicationResourceNamespace => "Selravik.Core.Tests";
}

/// <summary>
/// One entity serves as both grid row and CRUD entity, and both interfaces need the integer Id.
/// </summary>
public class ItemEntity : IEntityWithId<int>, IModelWithId<int>
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string Category { get; set; } = "";
    public int Amount { get; set; }
}

/// <summary>A host's app database: the Identity and OpenIddict tables CommonStartup relies on, plus the host's own.</summary>
public class WebTestDbContext(DbContextOptions<WebTestDbContext> options) : DbContextWithIdentity(options)
{
    public DbSet<ItemEntity> Items => Set<ItemEntity>();
    public DbSet<OpenIddictKeysEntity> OpenIddictKeys => Set<OpenIddictKeysEntity>();

    protected override void OnModelCreating(ModelBuilder builder)
    {
        // The base model runs first so the loop below also sees the Identity and OpenIddict
        // columns it adds.
        base.OnModelCreating(builder);
        // SQL Server's "(max)" column types are no SQLite syntax: those columns take SQLite's TEXT
        foreach (var property in builder.Model.GetEntityTypes().SelectMany(e => e.GetProperties()).Where(p => p.GetColumnType()?.EndsWith("(max)") == true))
            property.SetColumnType("TEXT");
    }
}

/// <summary>SQLite has no application locks (sp_getapplock); the test host runs as one instance.</summary>
public class NoDbLock : IDbLock
{
    public Task AcquireAsync(DbContext dbContext, params string[] lockNames) => Task.CompletedTask;
    public Task AcquireAsync(DbContext dbContext, TimeSpan acquisitionTimeOut, params string[] lockNames) => Task.CompletedTask;
}

[AllowAnonymous]
[Route("api/test")]
public class TestController : Controller
{
    /// <summary>
    /// Throws each kind of error the error middleware tells apart: an HttpException with status,
    /// title and detail, a ServiceException with an enum code, and any other exception.
    /// </summary>
    [HttpGet("http-error")]
    public IActionResult HttpError() => throw new HttpException(HttpStatusCode.Conflict, "Conflict", "already there");

    [HttpGet("service-error")]
    public IActionResult ServiceError() => throw new ServiceException<TestError>(TestError.NotFound, "item 7");

    [HttpGet("crash")]
    public IActionResult Crash() => throw new InvalidOperationException("boom");

    /// <summary>
    /// Range on the query value makes out-of-range input fail model validation.
    /// </summary>
    [HttpGet("validated")]
    public IActionResult Validated([FromQuery, Range(1, 10)] int value) => Ok(value);

    /// <summary>
    /// Obsolete marks this route as deprecated for the API registration validator.
    /// </summary>
    [Obsolete("replaced")]
    [HttpGet("old")]
    public IActionResult Old() => Ok();
}

[Microsoft.AspNetCore.Authorization.Authorize]
[Route("api/test/signed-in")]
public class SignedInController : Controller
{
    /// <summary>
    /// Returns the caller's sub claim, or null when there is none.
    /// </summary>
    [HttpGet]
    public IActionResult Get() => Ok(User.FindFirst("sub")?.Value);
}

/// <summary>Users exist, so anonymous callers get no authorized-user options.</summary>
public class FakeUserManager : IUserManagerBase
{
    public Task<bool> HasAnyUsersAsync() => Task.FromResult(true);
    public Task<bool> IsPasswordResetTokenValidAsync(UserEntity user, string token) => Task.FromResult(false);
    public Task<UserEntity> FindByNameAsync(string username) => Task.FromResult<UserEntity>(null!);
}

/// <summary>Authenticates requests carrying "X-Test-Claims: claim1,claim2" as user "u-1" with those claims.</summary>
public class TestAuthHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        // Without the header the handler returns no result, so the request stays anonymous instead
        // of failing.
        if (!Request.Headers.TryGetValue("X-Test-Claims", out var value))
            return Task.FromResult(AuthenticateResult.NoResult());
        // Each listed type becomes a claim with value true, and sub u-1 is added after them.
        var claims = value.ToString().Split(',').Select(c => new Claim(c, "true")).Append(new Claim("sub", "u-1"));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(new ClaimsIdentity(claims, "Test")), "Test")));
    }
}

public class ListLoggerProvider : ILoggerProvider
{
    /// <summary>
    /// One list shared by every logger this provider creates, whatever its category.
    /// </summary>
    public List<string> Messages { get; } = [];
    public ILogger CreateLogger(string categoryName) => new ListLogger(this);
    public void Dispose() { }

    private sealed class ListLogger(ListLoggerProvider provider) : ILogger
    {
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        /// <summary>
        /// Every level is enabled, so debug messages land in the list as well.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            // Requests can log from several threads, so each add takes the list's lock, and
            // readers take the same lock.
            lock (provider.Messages) provider.Messages.Add(formatter(state, exception));
        }
    }
}

/// <summary>
/// A host built by CommonStartup (ConfigureServices + Use) as a web back end does and started through its startup
/// step, with the databases on SQLite, a test authentication scheme and no Hangfire server (no SQL Server here).
/// </summary>
public sealed class WebTestHost : IDisposable
{
    public IHost Host { get; }
    public HttpClient Client { get; }
    public ListLoggerProvider Logs { get; } = new();
    public string SpaDirectory { get; } = Directory.CreateTempSubdirectory("spa").FullName;
    /// <summary>
    /// One in-memory SQLite connection, kept open for the host's lifetime and shared by the app,
    /// log and task contexts, so all three see the same database.
    /// </summary>
    private readonly SqliteConnection _connection = new("DataSource=:memory:");

    public WebTestHost()
    {
        _connection.Open();
        // The SPA middleware must replace this placeholder base href with
        // HostingSettings:BaseHRef. Zürich checks that the rewritten body keeps a correct UTF-8
        // length.
        File.WriteAllText(Path.Combine(SpaDirectory, "index.html"), "<base href=\"/base-href-placeholder/\"><app-root>Zürich</app-root>");
        // The connection strings name SQL Server, but all three contexts are registered again on
        // SQLite below.
        var settings = new Dictionary<string, string?>
        {
            ["ConnectionStrings:Backend"] = "Server=127.0.0.1;Database=Unused",
            ["ConnectionStrings:LogDatabase"] = "Server=127.0.0.1;Database=Unused",
            ["HostingSettings:PublicUrl"] = "http://localhost",
            ["HostingSettings:PrivateUrl"] = "http://localhost",
            ["HostingSettings:BaseHRef"] = "/app/",
            ["HostingSettings:SpaFilesBasePath"] = SpaDirectory,
            ["ClaimSettings:MultipleRoleSelectionEnabled"] = "true",
            ["InhouseAuthorizationServerOptions:AuthorizationCodeLifetime"] = "00:05:00",
            ["InhouseAuthorizationServerOptions:AccessTokenLifetime"] = "01:00:00",
            ["InhouseAuthorizationServerOptions:IdentityTokenLifetime"] = "00:20:00",
            ["InhouseAuthorizationServerOptions:RefreshTokenLifetime"] = "14.00:00:00",
            ["ApiValidationSettings:CheckIfClientAppIsNewerThanBackend"] = "true",
        };
        // Created in ConfigureServices and used again in Configure, which the host runs
        // afterwards, so the lambda there sees the configured instance.
        CommonStartup<WebTestDbContext, TestError, CoreValidationOptions, CoreSecurityOptions, CoreHousekeepingOptions>? startup = null;
        Host = new HostBuilder()
            .UseEnvironment("Production")
            .ConfigureAppConfiguration(c => c.AddInMemoryCollection(settings))
            .ConfigureLogging(l => l.AddProvider(Logs))
            .ConfigureWebHost(web => web.UseTestServer()
                .ConfigureServices((context, services) =>
                {
                    // The core user module is off, and IUserManagerBase comes from FakeUserManager
                    // below.
                    startup = new(context.Configuration, context.HostingEnvironment, new ApplicationInformation("Backend")) { UsesCoreUserModule = false };
                    startup.ConfigureErrorRepository<TestErrorRepository>();
                    startup.ConfigureLocationService<TestLocalizationService>();
                    startup.ConfigureClaims<VpClaims>(new ConfigureClaimOptions { HumanUserClaims = [VpClaims.IsAdmin, VpClaims.IsOrganizationAdmin] });
                    // the program's startup step runs; SQLite contexts are skipped by the migrations, so it creates the tables here
                    startup.AfterDbMigrationAction = serviceProvider => serviceProvider.GetRequiredService<WebTestDbContext>().Database.EnsureCreatedAsync();
                    // Setup registers the program's services. Every registration after it
                    // overrides or removes something Setup added.
                    startup.Setup(services);

                    // Hangfire's server polls SQL Server; the three contexts go to SQLite
                    services.Remove(services.Single(d => d.ServiceType == typeof(IHostedService) && d.ImplementationFactory?.GetType().GenericTypeArguments[1] == typeof(BackgroundJobServerHostedService)));
                    // Removing the options configurations Setup registered drops their SQL Server
                    // setup. Without this, AddDbContext below would layer SQLite on top of them.
                    services.RemoveAll<IDbContextOptionsConfiguration<WebTestDbContext>>();
                    services.RemoveAll<IDbContextOptionsConfiguration<LogDbContext>>();
                    services.RemoveAll<IDbContextOptionsConfiguration<TaskDbContext>>();
                    // Only the app context gets the program's execution strategy.
                    services.AddDbContext<WebTestDbContext>(o => o.UseSqlite(_connection, s => s.ExecutionStrategy(d => new SelravikExecutionStrategy(d))));
                    services.AddDbContext<LogDbContext>(o => o.UseSqlite(_connection));
                    services.AddDbContext<TaskDbContext>(o => o.UseSqlite(_connection));
                    services.AddScoped<IUserManagerBase, FakeUserManager>();
                    // Each host gets a freshly created key set.
                    services.AddSingleton<IEncryptionService>(new EncryptionService(KeyInfo.CreateNewKeys()));
                    services.AddScoped<IDbLock, NoDbLock>();
                    // requests with an Authorization header go to the program's bearer validation, its metadata read from this server
                    services.AddAuthentication(o => o.DefaultScheme = o.DefaultAuthenticateScheme = o.DefaultChallengeScheme = "Test")
                        .AddScheme<AuthenticationSchemeOptions, TestAuthHandler>("Test", o => o.ForwardDefaultSelector = c => c.Request.Headers.Authorization.Count > 0 ? JwtBearerDefaults.AuthenticationScheme : null);
                    services.AddOptions<JwtBearerOptions>(JwtBearerDefaults.AuthenticationScheme).Configure<IServer>((o, server) => o.BackchannelHttpHandler = ((TestServer)server).CreateHandler());
                    // Adds the controllers of this assembly and of the assembly that holds the
                    // example token controller.
                    services.AddControllers().AddApplicationPart(typeof(WebTestHost).Assembly).AddApplicationPart(typeof(ExampleWebHost.TokenController).Assembly);
                })
                .Configure(app => ((ICommonStartup)startup!).Use(app, false, null!, "http://127.0.0.1:4200")))
            .Start();
        Client = Host.GetTestClient();
    }

    /// <summary>
    /// Adds the claims header only when claims are given, so a request without it is anonymous.
    /// </summary>
    public HttpRequestMessage Request(HttpMethod method, string url, string? claims = null)
    {
        var request = new HttpRequestMessage(method, url);
        if (claims != null)
            request.Headers.Add("X-Test-Claims", claims);
        return request;
    }

    public void Dispose()
    {
        // The host is disposed first, while the connection its contexts use is still open. The
        // temporary SPA directory is deleted last, together with its contents.
        Host.Dispose();
        // the host set Hangfire's global log provider on its logger factory, which is gone now
        Hangfire.Logging.LogProvider.SetCurrentLogProvider(null);
        _connection.Dispose();
        Directory.Delete(SpaDirectory, true);
    }
}
