/*
 * Holds firmware auto-update flags, a retry count and result-window display options. Stationary
 * updates default to enabled and mobile ones to disabled.
 */
namespace Selravik.Neon.Web.Contracts.Models;

/// <summary>
/// For Clients a subset of client settings. No database specific information included. 
/// </summary>
public record ClientSettingsModelForClient
{
    public bool IsMobileFirmwareAutoUpdateAfterConnectEnabled { get; set; }
    public bool IsMobileFirmwareAutoUpdateAfterStartEnabled { get; set; }
    public bool IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled { get; set; }
    public bool IsStationaryFirmwareAutoUpdateAfterConnectEnabled { get; set; } = true;
    public bool IsStationaryFirmwareAutoUpdateAfterStartEnabled { get; set; } = true;
    public bool IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled { get; set; } = true;
    /// <summary>
    /// Defaults to 3, and the record places no range on it.
    /// </summary>
    public int FirmwareUpdateNumberOfRetries { get; set; } = 3;
    public bool IsResultWindowDisplayDurationEnabled { get; set; } = true;
    /// <summary>
    /// Nullable, so a duration can be left unset; it defaults to 5.
    /// </summary>
    public int? ResultWindowDisplayDuration { get; set; } = 5;
}
