/*
 * Wires the example host onto one shared CommonStartup typed with its DbContext, error enum and
 * option classes. The constructor registers the error repository, localization service and claim
 * set on that object. It also sets an action that runs after database migration and calls
 * ConfigureOpenIddictApplicationAsync with the configured client secret. All of this happens
 * before ConfigureServices calls Setup. ConfigureServices adds logging, the common services and an
 * encryption service built from configuration, and Configure hands the request pipeline to the
 * same CommonStartup.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Authorization;
using Selravik.Core.Services;
using Selravik.Core.EntityFrameworkCore.Database;
using Selravik.Core.EntityFrameworkCore.Entities;
using Selravik.Core.Web.Error;
using Selravik.Core.Web.Localization;
using Selravik.Core.Web.Models;
using Selravik.Core.Web.Models.Options;
using Selravik.Core.Web.Services.OpenIddict;
using Selravik.Core.Web.Startup;

namespace ExampleWebHost;

public class Startup
{
    private readonly CommonStartup<ExampleDbContext, ExampleError, CoreValidationOptions, CoreSecurityOptions, CoreHousekeepingOptions> _commonStartup;

    private readonly IConfiguration _configuration;

    public Startup(IConfiguration configuration, IWebHostEnvironment environment)
    {
        _configuration = configuration;
        // The name matches the one given to ApplicationRunner in Program.cs.
        _commonStartup = new(configuration, environment, new ApplicationInformation("Backend")) { UsesCoreUserModule = false };
        _commonStartup.ConfigureErrorRepository<ExampleErrorRepository>();
        _commonStartup.ConfigureLocationService<ExampleLocalizationService>();
        _commonStartup.ConfigureClaims<VpClaims>(new ConfigureClaimOptions { HumanUserClaims = [VpClaims.IsAdmin, VpClaims.IsOrganizationAdmin] });
        // the default client application (client.application) that gets tokens at /connect/token
        _commonStartup.AfterDbMigrationAction = serviceProvider => serviceProvider.GetRequiredService<IClientApplicationManager>()
            .ConfigureOpenIddictApplicationAsync(configuration["ClientApplicationSettings:Secret"]!);
    }

    public void ConfigureServices(IServiceCollection services)
    {
        // ILogger to NLog with nlog.config beside the program
        services.AddLogging(_configuration);
        _commonStartup.Setup(services);
        // data protection, OpenIddict keys and log decryption encrypt with the host's key (example key in appsettings.json)
        services.AddSingleton<IEncryptionService>(new EncryptionService(new KeyInfo(_configuration["EncryptionSettings:Key"]!, _configuration["EncryptionSettings:FallbackIv"]!)));
    }

    public void Configure(IApplicationBuilder app) => ((ICommonStartup)_commonStartup).Use(app, false, null!, "http://127.0.0.1:4200");
}

/// <summary>
/// Only adds the OpenIddict key set to DbContextWithIdentity; CommonStartup above is typed with
/// this context.
/// </summary>
public class ExampleDbContext(DbContextOptions<ExampleDbContext> options) : DbContextWithIdentity(options)
{
    // the OpenIddict signing keys that the startup step generates and loads
    public DbSet<OpenIddictKeysEntity> OpenIddictKeys => Set<OpenIddictKeysEntity>();
}

public enum ExampleError
{
    NotFound,
    InvalidInput
}

public class ExampleErrorRepository : IResponseErrorRepository<ExampleError>
{
    /// <summary>
    /// Both ExampleError members have an entry, each a format string with one {0} slot.
    /// </summary>
    public IDictionary<ExampleError, string> Errors { get; } = new Dictionary<ExampleError, string>
    {
        [ExampleError.NotFound] = "'{0}' was not found.",
        [ExampleError.InvalidInput] = "Invalid input: {0}"
    };
}

public class ExampleLocalizationService(ILogger<CoreLocalizationService> logger) : CoreLocalizationService(logger)
{
    protected override string ApplicationResourceNamespace => "ExampleWebHost.Localization";
}
