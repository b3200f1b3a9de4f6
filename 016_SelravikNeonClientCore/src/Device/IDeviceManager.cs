/*
 * Server-side operations for devices, firmware, job import and settings. DeviceManager implements
 * most of them to log failures and return fallback values, while UploadJobAsync throws.
 */
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Device
{
    public interface IDeviceManager
    {
        Task DeviceTaskFailedAsync(int taskId);

        /// <summary>
        /// DeviceManager returns null when registration fails for any reason.
        /// </summary>
        Task<int?> CreateOrUpdateDeviceAsync(IDevice device);

        Task<(FirmwareUpdateTaskModel task, bool isSuccess)> GetFirmwareUpdateTaskAsync(IDevice device, int neonDeviceId);

        /// <summary>
        /// DeviceManager returns the saved firmware path, or null on failure.
        /// </summary>
        Task<string> PrepareFirmwareAsync(FirmwareUpdateTaskModel task);

        Task<ValidationResult<bool>> CanImportJobsAsync();

        Task UploadJobAsync(string filePath, AudioFileInfoModel fileInfo);

        Task<(JobImportSettingsModelForClient settings, SettingsError error)> GetJobImportSettingsAsync();

        Task<(ClientSettingsModelForClient settings, SettingsError error)> GetClientSettingsAsync();

        Task<DeviceConfigurationState> GetDeviceConfigurationState(int deviceId);
    }
}
