/*
 * Decides whether firmware should update automatically. It reads the client settings from the
 * device manager and picks one of six flags by device kind (mobile or stationary) and by what
 * triggered the check. The settings error from the device manager is passed back unchanged beside
 * the answer.
 */
using System;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Core.Services
{
    public class FirmwareAutoUpdateService : IFirmwareAutoUpdateService
    {
        private readonly IDeviceManager _deviceManager;

        public FirmwareAutoUpdateService(IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
        }

        public async Task<(bool isEnabled, SettingsError settingsError)> IsAutoUpdateEnabledAsync(bool isMobileDevice, UpdateTrigger trigger)
        {
            var (clientSettingModel, settingsError) = await _deviceManager.GetClientSettingsAsync();

            // A mobile device with the DeviceConnected trigger reads
            // IsMobileFirmwareAutoUpdateAfterConnectEnabled; any trigger outside the three named
            // cases gives false.
            var isAutoUpdateEnabled = trigger switch
            {
                UpdateTrigger.AppStart => isMobileDevice
                    ? clientSettingModel.IsMobileFirmwareAutoUpdateAfterStartEnabled
                    : clientSettingModel.IsStationaryFirmwareAutoUpdateAfterStartEnabled,
                UpdateTrigger.DeviceConnected => isMobileDevice
                    ? clientSettingModel.IsMobileFirmwareAutoUpdateAfterConnectEnabled
                    : clientSettingModel.IsStationaryFirmwareAutoUpdateAfterConnectEnabled,
                UpdateTrigger.UpdateNow => isMobileDevice
                    ? clientSettingModel.IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled
                    : clientSettingModel.IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled,
                _ => false
            };

            return (isAutoUpdateEnabled, settingsError);
        }
    }
}
