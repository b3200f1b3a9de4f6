/*
 * Auto log-off switch and timeout; only IsEnabled is required, so TimeoutInSeconds defaults to 0.
 */
namespace Selravik.Core.Contracts.Models;

public class AutoLogOffSettingsModel
{
    public required bool IsEnabled { get; init; }

    public int TimeoutInSeconds { get; init; }
}
