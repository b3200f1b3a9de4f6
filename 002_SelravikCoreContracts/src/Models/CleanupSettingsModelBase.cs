/*
 * Shared cleanup fields; StartAtHhMm is a plain string with no format check here.
 */
namespace Selravik.Core.Contracts.Models;

public abstract class CleanupSettingsModelBase
{
    public required string StartAtHhMm { get; set; }

    public required int DeletionAfterNumberOfDays { get; set; }

    public required bool IsEnabled { get; set; }
}
