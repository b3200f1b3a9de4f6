using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using NLog.Config;
using NLog.Extensions.Logging;

namespace Microsoft.Extensions.DependencyInjection;

public static partial class ServiceCollectionExtensions
{
    /// <summary>
    /// NLog from nlog.config beside the assembly, adjusted by configureLogging, as the only log provider.
    /// </summary>
    static void BuildLogConfiguration(ILoggingBuilder builder, IConfiguration configuration, Action<XmlLoggingConfiguration>? configureLogging)
    {
        builder.ClearProviders();
        var logConfiguration = new XmlLoggingConfiguration(GetNLogConfigFileName());
        configureLogging?.Invoke(logConfiguration);
        builder.AddNLog(logConfiguration);
    }
}
