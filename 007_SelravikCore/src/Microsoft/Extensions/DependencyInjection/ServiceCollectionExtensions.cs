/*
 * Registers the core library's services on an IServiceCollection. AddCoreServices is the main
 * entry point. It first enables open-generic IScoped and Lazy resolution, then adds the transient,
 * scoped and singleton services, and finishes with the encryption services. AddLogging passes the
 * configuration and an optional callback into BuildLogConfiguration on the logging builder.
 * GetNLogConfigFileName locates nlog.config beside the executing assembly and fails when the file
 * is absent.
 */
using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using NLog.Config;
using Selravik.Core.Contracts.Helpers;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.Helpers;
using Selravik.Core.Services;

namespace Microsoft.Extensions.DependencyInjection;

public static partial class ServiceCollectionExtensions
{
    public static IServiceCollection AddLogging(this IServiceCollection serviceCollection, IConfiguration configuration, Action<XmlLoggingConfiguration>? configureLogging = null)
    {
        // The configuration and callback go to BuildLogConfiguration together with the
        // ILoggingBuilder that the framework's own AddLogging supplies.
        return serviceCollection.AddLogging((builder) =>
        {
            BuildLogConfiguration(builder, configuration, configureLogging);
        });
    }

    /// <summary>
    /// Backs the open-generic Lazy&lt;T&gt; registration, so the service is resolved only on the
    /// first read of Value. A resolution failure then surfaces as InvalidOperationException, which
    /// names T and wraps the original error.
    /// </summary>
    internal class Lazier<T> : Lazy<T> where T : class
    {
        public Lazier(IServiceProvider provider)
            : base(() =>
        {
            try
            {
                return provider.GetRequiredService<T>();
            }
            catch (Exception e)
            {
                throw new InvalidOperationException($"Unable to resolve service for type '{typeof(T)}'. Error: {e.Message}", e);
            }
        })
        { }
    }

    /// <summary>
    /// Maps each IScoped arity, from one through twelve type parameters, to the Scoped type of the
    /// same arity as a transient open generic.
    /// </summary>
    public static IServiceCollection EnableScopedInjection(this IServiceCollection services)
    {
        return services.AddTransient(typeof(IScoped<>), typeof(Scoped<>))
           .AddTransient(typeof(IScoped<,>), typeof(Scoped<,>))
           .AddTransient(typeof(IScoped<,,>), typeof(Scoped<,,>))
           .AddTransient(typeof(IScoped<,,,>), typeof(Scoped<,,,>))
           .AddTransient(typeof(IScoped<,,,,>), typeof(Scoped<,,,,>))
           .AddTransient(typeof(IScoped<,,,,,>), typeof(Scoped<,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,>), typeof(Scoped<,,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,,>), typeof(Scoped<,,,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,,,>), typeof(Scoped<,,,,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,,,,>), typeof(Scoped<,,,,,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,,,,,>), typeof(Scoped<,,,,,,,,,,>))
           .AddTransient(typeof(IScoped<,,,,,,,,,,,>), typeof(Scoped<,,,,,,,,,,,>));
    }

    public static IServiceCollection EnableLazyInjection(this IServiceCollection services)
    {
        // Every closed Lazy requested from the container is built as a Lazier. T must be a
        // reference type because of Lazier's class constraint.
        return services.AddTransient(typeof(Lazy<>), typeof(Lazier<>));
    }

    public static IServiceCollection AddCoreServices(this IServiceCollection services)
    {
        // The two Enable calls run first, so IScoped and Lazy resolution is in place for the
        // services added below.
        services.EnableScopedInjection();
        services.EnableLazyInjection();
        services.AddTransient(typeof(IPrivacyLogger<>), typeof(PrivacyLogger<>));
        services.AddTransient(typeof(ICachedDataProvider<,>), typeof(CachedDataProvider<,>));
        services.AddScoped(typeof(IHttpClientWithLoggingFactory<>), typeof(HttpClientWithLoggingFactory<>));
        services.AddScoped<IPathValidationService, PathValidationService>();
        // Services
        services.AddSingleton(typeof(IFireAndForgetService<>), typeof(FireAndForgetService<>));
        services.AddSingleton<IDirectoryService, DirectoryService>();
        // FileService is registered once as a concrete singleton, and both IFileService interfaces
        // forward to it, so all three resolve to the same instance.
        services.AddSingleton<FileService>();
        services.AddSingleton<Selravik.Core.Services.IFileService>(x => x.GetRequiredService<FileService>());
        services.AddSingleton<Selravik.Core.Contracts.ServiceInterfaces.IFileService>(x => x.GetRequiredService<FileService>());
        // Both ILock and the Func<ILock> registered further down hand out the static Lock.Instance
        // rather than a container-built object.
        services.AddSingleton<ILock>(_ => Selravik.Core.Helpers.Lock.Instance);
        services.AddSingleton<INowProvider, NowProvider>();
        services.AddSingleton<IThrottler, Throttler>();
        services.AddSingleton<ITaskRunner, TaskRunner>();
        services.AddSingleton<Func<ILock>>(_ => () => Selravik.Core.Helpers.Lock.Instance);
        services.AddSingleton<ITaskDelayer, TaskDelayer>();
        services.AddSingleton<IRetryHelper, RetryHelper>();
        services.AddSingleton<IVersionHelper, VersionHelper>();
        services.AddSingleton<IGuidHelper, GuidHelper>();
        services.AddSingleton<IRandomProvider, RandomProvider>();
        services.AddSingleton<IZipService, ZipService>();

        services.AddEncryptionServices();

        return services;
    }

    static string GetNLogConfigFileName()
    {
        // Looks for nlog.config in the executing assembly's directory. A missing file throws
        // InvalidOperationException carrying the full path instead of returning a name.
        string configFileName = Path.Combine(PathHelper.GetExecutingAssemblyDirectory(), "nlog.config");
        if (!File.Exists(configFileName)) throw new InvalidOperationException($"NLog config file not found. path: {configFileName}");
        return configFileName;
    }
}
