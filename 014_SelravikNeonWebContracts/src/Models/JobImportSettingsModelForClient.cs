namespace Selravik.Neon.Web.Contracts.Models;

/// <summary>Settings which are relevant for the client (mobile)</summary>
public record JobImportSettingsModelForClient
{
}

/// <summary>
/// JobUploadPath exists only here, not in the client-facing base record.
/// </summary>
public record JobImportSettingsModel : JobImportSettingsModelForClient
{
    public string JobUploadPath { get; set; } = string.Empty;
}
