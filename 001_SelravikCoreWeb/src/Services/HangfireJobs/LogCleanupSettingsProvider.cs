/*
 * Hands the log cleanup job its settings from the options monitor, so every call sees the
 * configuration as currently reloaded.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using Selravik.Core.Contracts.Models;

namespace Selravik.Core.Web.Services.HangfireJobs;

/// <summary>
/// Log cleanup settings from the configuration section "LogCleanupSettings" (see CommonStartup).
/// </summary>
public class LogCleanupSettingsProvider : ILogCleanupSettingsProvider
{
    private readonly IOptionsMonitor<LogCleanupSettingsModel> _options;

    public LogCleanupSettingsProvider(IOptionsMonitor<LogCleanupSettingsModel> options)
    {
        _options = options;
    }

    public Task<LogCleanupSettingsModel> GetSettingsAsync() => Task.FromResult(_options.CurrentValue);

    /// <summary>
    /// No separate cache is kept: the cached variant reads the same current value.
    /// </summary>
    public Task<LogCleanupSettingsModel> GetCachedSettingsAsync() => GetSettingsAsync();
}
