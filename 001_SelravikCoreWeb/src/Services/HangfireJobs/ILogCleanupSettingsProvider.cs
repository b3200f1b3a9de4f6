using Selravik.Core.Contracts.Models;
using Selravik.Core.Services;

namespace Selravik.Core.Web.Services.HangfireJobs;

/// <summary>
/// Supplies the log cleanup settings (enabled, days to keep) read by the log cleanup job.
/// </summary>
public interface ILogCleanupSettingsProvider : ISettingsProvider<LogCleanupSettingsModel>
{
}
