/*
 * Defines job import settings in two records: a client-visible one with import, sound and backup
 * options, and a derived one that adds an upload path.
 */
namespace Selravik.Neon.Web.Contracts.Models;

/// <summary>Settings which are relevant for the client (mobile)</summary>
/// <remarks>Property initialisers supply these defaults whenever a client leaves a value unset.</remarks>
public record JobImportSettingsModelForClient
{
    public bool IsJobImportEnabled { get; set; } = false;
    public bool IsImportFinishedJobsOnlyEnabled { get; set; } = true;
    public int MaximumJobImportFileSizeInMegaBytes { get; set; } = 100;
    /// <summary>
    /// The default joins the #author#, #computername# and #jobname# tokens with underscores.
    /// </summary>
    public string FileNameTemplate { get; set; } = "#author# _ #computername# _ #jobname#";

    public bool IsAudioPlaybackEnabled { get; set; } = true;
    public bool PlaySoundsOnConnectedDevice { get; set; } = true;

    public bool IsStartCopyingSoundEnabled { get; set; } = true;
    public int PlayStartCopyingSoundWhenMoreThanXJobsToImport { get; set; } = 2;

    public bool IsJobBackupEnabled { get; set; } = false;
    /// <summary>
    /// The string keeps the %AppData% token unexpanded.
    /// </summary>
    public string JobBackupPath { get; set; } = @"%AppData%\Selravik\Neon\JobBackups";
    public int JobBackupRetentionTimeInDays { get; set; } = 90;
}

public record JobImportSettingsModel : JobImportSettingsModelForClient
{
    /// <summary>
    /// Only the derived record carries this path, and it defaults to empty.
    /// </summary>
    public string JobUploadPath { get; set; } = string.Empty;
}
