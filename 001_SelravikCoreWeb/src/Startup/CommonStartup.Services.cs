using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.IdentityModel.Tokens;
using Selravik.Core.Contracts.Models;
using Selravik.Core.DevExpress;
using Selravik.Core.EntityFrameworkCore.Database;
using Selravik.Core.EntityFrameworkCore.Entities.Users;
using Selravik.Core.Logging.DependencyInjection;
using Selravik.Core.Web.Models.Options;
using Selravik.Core.Web.Services;
using Selravik.Core.Web.Services.ApiValidation;
using Selravik.Core.Web.Services.HangfireJobs;
using Selravik.Core.Web.Services.OpenIddict;

namespace Selravik.Core.Web.Startup;

/// <summary>
/// The registrations ConfigureServices delegates to: lower-part services, data protection, OpenIddict, JSON and
/// the option bindings, plus the startup steps (migrations, OpenIddict keys).
/// </summary>
public partial class CommonStartup<TDbContext, TErrorType, TValidationOptions, TSecurityOptions, THousekeepingOptions>
{
    private SymmetricSecurityKey? _symmetricKey;
    private AsymmetricSecurityKey? _asymmetricKey;

    public void Setup(IServiceCollection services) => ConfigureServices(services);

    private void AddDataProtectionEntityFramework()
    {
        // optional: only a TDbContext that holds the DataProtectionKeys table keeps the keys
        if (!typeof(IDataProtectionKeyContext).IsAssignableFrom(typeof(TDbContext)))
            return;

        typeof(Services.DataProtection.ServiceRegistration)
            .GetMethod(nameof(Services.DataProtection.ServiceRegistration.AddSelravikDataProtection))!
            .MakeGenericMethod(typeof(TDbContext))
            .Invoke(null, [_services, _applicationInformation.FullApplicationName]);
    }

    private void AddOpenIddict()
    {
        var hostingOptions = GetConfiguration<HostingOptions>("HostingSettings");
        var requireHttps = Uri.TryCreate(hostingOptions.PublicUrl, UriKind.Absolute, out var publicUri) && publicUri.Scheme == Uri.UriSchemeHttps;

        // The keys are stored in the database: they are generated and read by a startup step (LoadOpenIddictKeysAsync)
        // and handed out when the token options are first built.
        _services!.AddOpenIddictKeyManager<TDbContext>()
            .AddSelravikOpenIddict<TDbContext>(_applicationInformation.ConnectionStringName, requireHttps, hostingOptions,
                GetConfiguration<InhouseAuthorizationServerOptions>("InhouseAuthorizationServerOptions"),
                () => _symmetricKey ?? throw new InvalidOperationException("OpenIddict keys are not loaded yet"),
                () => _asymmetricKey ?? throw new InvalidOperationException("OpenIddict keys are not loaded yet"))
            .AddClientApplication(_ => { })
            .AddScoped<IOpenIddictCleanupManager, OpenIddictCleanupManager<TDbContext>>();
    }

    private void AddConfigureRelatedServices()
    {
        _services!.AddCoreServices();
        _services.AddDotNetCoreServices();
        _services.AddLoggingServices(); // with LogDbContext on ConnectionStrings:LogDatabase
        _services.AddEntityFrameworkCoreServices();
        _services.AddCoreRepositories<TDbContext>();
        _services.AddTaskSchedulerServices<TaskDbContext>();
        _services.AddDevExpressServices();
        _services.AddApiValidation(_configuration);
        _services.AddLogCleanupServicesWithoutSettingsServices<LogCleanupSettingsProvider>(_configuration.GetSection("LogCleanupOptions"));
        _services.Configure<LogCleanupSettingsModel>(_configuration.GetSection("LogCleanupSettings"));

        if (!UsesCoreUserModule)
        {
            _services.AddIdentityCore<UserEntity>()
                .AddRoles<IdentityRole>()
                .AddEntityFrameworkStores<TDbContext>()
                .AddSignInManager()
                .AddDefaultTokenProviders();
            _services.TryAddScoped<IUserManagerBase, UserManagerBase>();
        }

        // Registered before the Hangfire server, so the database is migrated before it starts polling. One step:
        // AddHostedService adds PrioritizedStartupService once, so a second step would be dropped; keys after migrations.
        _services.ConfigurePrioritizedStartup(async (serviceProvider, cancellationToken) =>
        {
            await OnApplicationStartedAsync(serviceProvider, cancellationToken);
            await LoadOpenIddictKeysAsync(serviceProvider, cancellationToken);
        });
    }

    private async Task LoadOpenIddictKeysAsync(IServiceProvider serviceProvider, CancellationToken _)
    {
        var keyManager = serviceProvider.GetRequiredService<IOpenIddictKeyManager>();
        await keyManager.GenerateKeysIfNotYetExistingAsync();
        _symmetricKey = await keyManager.GetSymmetricKeyAsync();
        _asymmetricKey = await keyManager.GetAsymmetricKeyAsync();
    }

    private void AddJson()
    {
        // JSON written outside MVC (problem details, minimal endpoints) uses the same converters as the controllers.
        _services!.Configure<Microsoft.AspNetCore.Http.Json.JsonOptions>(options =>
        {
            options.SerializerOptions.DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull;
            foreach (var jsonConverter in JsonConverters)
            {
                options.SerializerOptions.Converters.Add(jsonConverter);
            }
        });
    }

    private void AddWebOptions()
    {
        // read by OptionsProvider (api/options/...)
        _services!.Configure<TValidationOptions>(_configuration.GetSection("ValidationSettings"));
        _services.Configure<TSecurityOptions>(_configuration.GetSection("SecuritySettings"));
        _services.Configure<ClaimOptions>(_configuration.GetSection("ClaimSettings"));
    }
}
