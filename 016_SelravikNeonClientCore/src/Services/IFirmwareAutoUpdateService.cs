using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Services
{
    /// <summary>
    /// Describes when a firmware update is triggered.
    /// </summary>
    public enum UpdateTrigger
    {
        /// <summary>
        /// After the application is started.
        /// </summary>
        AppStart,

        /// <summary>
        /// After a device was connected.
        /// </summary>
        DeviceConnected,

        /// <summary>
        /// Update immediately executed by user.
        /// </summary>
        UpdateNow,
    }

    /// <summary>
    /// Provides information about the current auto update status of the connected device.
    /// </summary>
    public interface IFirmwareAutoUpdateService
    {
        /// <summary>
        /// Gets the status of the current connected device. Should only be used if a device is connected.
        /// </summary>
        /// <param name="isMobileDevice">True if the device is a mobile, false if it's a stationary device.</param>
        /// <param name="trigger">Describes when an update is triggered.</param>
        /// <returns>(True, settings error) if the update is enabled, false and an additional settings error if something was wrong at retrieving the settings from server.</returns>
        Task<(bool isEnabled, SettingsError settingsError)> IsAutoUpdateEnabledAsync(bool isMobileDevice, UpdateTrigger trigger);
    }
}
