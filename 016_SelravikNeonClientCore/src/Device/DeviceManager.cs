/*
 * Talks to the Neon server through the web client on behalf of devices, and turns most failures
 * into logged fallback results: a null id, (null, false), a null path, a failed validation or an
 * error state. The int returned by CreateOrUpdateDeviceAsync is the id that
 * GetFirmwareUpdateTaskAsync takes, and the task that call returns feeds PrepareFirmwareAsync,
 * which saves the firmware into the temp folder. UploadJobAsync lets failures escape, rewrapping
 * server errors as ServiceException. The two settings methods start from server values, let
 * exe.config entries override each field (and user.config for audio playback), and return
 * SettingsError flags for the sources that failed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Device
{
    public class DeviceManager : IDeviceManager
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly IWebClient _webClient;
        private readonly ISettingsManager _settingsManager;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IFileAccessService _fileAccessService;

        #endregion Fields

        #region Constructors

        public DeviceManager(
            ILogger logger,
            IWebClient webClient,
            ISettingsManager settingsManager,
            IUserSettingsManager userSettingsManager,
            IFileAccessService fileAccessService)
        {
            _logger = logger;
            _webClient = webClient;
            _settingsManager = settingsManager;
            _userSettingsManager = userSettingsManager;
            _fileAccessService = fileAccessService;
        }

        #endregion Constructors

        #region IDeviceManager members

        /// <summary>
        /// Registers or updates the device on the server and returns the server's id. Every failure
        /// yields null after logging, so a caller can tell a license shortage from other errors
        /// only by the log level, warning versus error.
        /// </summary>
        public async Task<int?> CreateOrUpdateDeviceAsync(IDevice device)
        {
            string deviceSerialNumber = device.SerialNumber;
            try
            {
                var deviceModel = new DeviceModel
                {
                    Type = device.Type,
                    ProductId = device.ProductId,
                    SerialNumber = deviceSerialNumber,
                    VendorId = device.VendorId,
                    FirmwareVersion = device.FirmwareVersion?.ToString(),
                    DateLastConnected = DateTime.UtcNow,
                    HostName = Environment.MachineName,
                    NtAccountName = Environment.UserDomainName + "\\" + Environment.UserName
                };
                int neonDeviceId = await _webClient.Device.CreateOrUpdateAsync(deviceModel);
                return neonDeviceId;
            }
            catch (NeonWebException e) when (e.ErrorType == ErrorType.NotEnoughLicenses)
            {
                _logger.Warning($"Device {device.Name} ({deviceSerialNumber}) could not be imported, because there is no valid license available.");
                return null;
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Asks the server for the firmware task matching the device's current version. A device
        /// with no firmware version throws inside the try, so it is logged like any other failure
        /// and returns (null, false); isSuccess true only means the call succeeded, and the task is
        /// passed on as received.
        /// </summary>
        public async Task<(FirmwareUpdateTaskModel task, bool isSuccess)> GetFirmwareUpdateTaskAsync(IDevice device, int neonDeviceId)
        {
            try
            {
                var task = await _webClient.Device.GetFirmwareUpdateTaskAsync(neonDeviceId, device.FirmwareVersion?.ToString() ?? throw new InvalidOperationException("no firmware version"));
                return (task, true);
            }
            catch (NeonWebException e) when (e.ErrorType == ErrorType.NotEnoughLicenses)
            {
                _logger.Warning($"Device {device.Name} ({device.SerialNumber}) could not be upgraded / downgraded, because there are not enough licenses available.");
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }
            return (null, false);
        }

        /// <summary>
        /// Downloads the task's firmware into the user's temp folder under the file name the server
        /// supplies and returns the full path. Any failure (bad name, download, seek or write) is
        /// logged and gives null.
        /// </summary>
        public async Task<string> PrepareFirmwareAsync(FirmwareUpdateTaskModel task)
        {
            try
            {
                using (var webFileStream = await _webClient.Firmware.GetFirmwareAsync(task.FirmwareId))
                {
                    string tempPath = Path.GetFullPath(Path.GetTempPath());
                    // GetFileName drops any directory part of the server's name, so "a/b/fw.bin"
                    // becomes "fw.bin".
                    string fileName = Path.GetFileName(webFileStream.Disposition.FileName);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        throw new InvalidOperationException("Invalid firmware file name.");
                    }
                    string firmwarePath = Path.GetFullPath(Path.Combine(tempPath, fileName));
                    // Rejects names that still resolve outside the temp folder itself: with temp
                    // "C:\Temp\" and name "..", the full path is "C:\", whose directory is not
                    // "C:\Temp". The trim is needed because GetTempPath ends in a separator while
                    // GetDirectoryName does not.
                    if (!string.Equals(Path.GetDirectoryName(firmwarePath), tempPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    {
                        throw new InvalidOperationException("Invalid firmware file name.");
                    }
                    // FileMode.Create overwrites an existing file of the same name.
                    using (var fileStream = new FileStream(firmwarePath, FileMode.Create))
                    {
                        // Rewinds the download before copying; a stream that cannot seek throws
                        // here and the method returns null.
                        webFileStream.Seek(0, SeekOrigin.Begin);
                        webFileStream.CopyTo(fileStream);
                    }
                    return firmwarePath;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }
            return null;
        }

        /// <summary>
        /// Does not throw: a failed call comes back as a state whose Error marks the server as
        /// unavailable, so callers must check Error rather than catch.
        /// </summary>
        public async Task<DeviceConfigurationState> GetDeviceConfigurationState(int deviceId)
        {
            try
            {
                return await _webClient.DeviceConfiguration.GetDeviceConfigurationStateAsync(deviceId);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot get device configuration state: " + e.Message);
                return new DeviceConfigurationState
                {
                    Error = DeviceConfigurationStateErrorEnum.RemoteServerUnavailableOnDeviceConfigurationProcess
                };
            }
        }

        /// <summary>
        /// Reports a failed device task to the server; a failure is only logged, so the caller gets
        /// no sign that the report was lost.
        /// </summary>
        public async Task DeviceTaskFailedAsync(int taskId)
        {
            try
            {
                await _webClient.Device.DeviceTaskFailedAsync(taskId);
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Any failure is returned as a failed ValidationResult with ErrorType.DefaultError instead
        /// of an exception.
        /// </summary>
        public async Task<ValidationResult<bool>> CanImportJobsAsync()
        {
            try
            {
                return await _webClient.JobImport.CanImportJobsAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
                return ValidationResult<bool>.Failure(ErrorType.DefaultError);
            }
        }

        public async Task UploadJobAsync(string filePath, AudioFileInfoModel fileInfo)
        {
            try
            {
                // Waits up to 10 seconds for access to the file, routing the wait's info and error
                // messages to the log, before uploading it.
                _fileAccessService.WaitForFileAccess(filePath, TimeSpan.FromSeconds(10), info => _logger.Info(info), error => _logger.Error(error));
                await _webClient.JobImport.UploadJobAsync(filePath, fileInfo);
            }
            catch (NeonWebException e)
            {
                // Only server errors are rewrapped, keeping their ErrorType and Args, with an
                // inner exception that carries the type's log message and wraps the original; any
                // other exception, including one from the file wait, passes through unchanged.
                throw new ServiceException<ErrorType>(e.ErrorType, new Exception(e.ErrorType.ToLogMessage(), e), e.Args);
            }
        }

        /// <summary>
        /// Builds the job import settings from the server, falling back to a default model when
        /// that call fails, then resolves each field through GetSetting. Returns the merged
        /// settings with the OR of every failed source, e.g. a server failure alone gives
        /// ServerSettingsError, combined with whatever LoadSettings reports.
        /// </summary>
        public async Task<(JobImportSettingsModelForClient settings, SettingsError error)> GetJobImportSettingsAsync()
        {
            var settingsError = SettingsError.None;
            var settings = new JobImportSettingsModelForClient();
            try
            {
                settings = await _webClient.Settings.GetJobImportSettingsAsync();
            }
            catch (Exception e)
            {
                _logger.Error(e, "JobImportSettings could not be loaded from the server; use default settings instead.");
                settingsError |= SettingsError.ServerSettingsError;
            }

            // Each GetSetting call appends " Key = value (from source);" here, and the whole line
            // is logged once at the end.
            var log = "";

            settings.IsImportFinishedJobsOnlyEnabled = GetSetting("IsImportFinishedJobsOnlyEnabled", settings.IsImportFinishedJobsOnlyEnabled, s => log += " " + s);
            settings.MaximumJobImportFileSizeInMegaBytes = GetSetting("MaximumJobImportFileSizeInMegaBytes", settings.MaximumJobImportFileSizeInMegaBytes, s => log += " " + s);
            settings.IsJobBackupEnabled = GetSetting("IsJobBackupEnabled", settings.IsJobBackupEnabled, s => log += " " + s);
            settings.JobBackupPath = GetSetting("JobBackupPath", settings.JobBackupPath, s => log += " " + s);
            settings.JobBackupRetentionTimeInDays = GetSetting("JobBackupRetentionTimeInDays", settings.JobBackupRetentionTimeInDays, s => log += " " + s);

            // LoadSettings must run before Settings is read on the next line, so audio playback
            // sees current user.config values; its error flags join the server's.
            settingsError |= _userSettingsManager.LoadSettings();
            // The only field that passes a user value, so user.config wins over exe.config, which
            // wins over the server.
            settings.IsAudioPlaybackEnabled = GetSetting("IsAudioPlaybackEnabled", settings.IsAudioPlaybackEnabled, _userSettingsManager.Settings.IsAudioPlaybackEnabled, s => log += " " + s);
            settings.PlaySoundsOnConnectedDevice = GetSetting("PlaySoundsOnConnectedDevice", settings.PlaySoundsOnConnectedDevice, s => log += " " + s);
            settings.IsStartCopyingSoundEnabled = GetSetting("IsStartCopyingSoundEnabled", settings.IsStartCopyingSoundEnabled, s => log += " " + s);
            settings.PlayStartCopyingSoundWhenMoreThanXJobsToImport = GetSetting("PlayStartCopyingSoundWhenMoreThanXJobsToImport", settings.PlayStartCopyingSoundWhenMoreThanXJobsToImport, s => log += " " + s);
            _logger.Info("The following JobImportSettings are used:" + log);

            return (settings, settingsError);
        }

        /// <summary>
        /// Same merge as GetJobImportSettingsAsync but without a user.config step; a server failure
        /// is logged as a warning and reported as ServerSettingsError.
        /// </summary>
        public async Task<(ClientSettingsModelForClient settings, SettingsError error)> GetClientSettingsAsync()
        {
            var settingsError = SettingsError.None;
            var settings = new ClientSettingsModelForClient();
            try
            {
                settings = await _webClient.Settings.GetClientSettingsAsync();
            }
            catch (Exception e)
            {
                _logger.Warning(e, "ClientSettings could not be loaded from the server; use default settings instead.");
                settingsError |= SettingsError.ServerSettingsError;
            }

            var log = "";
            settings.IsMobileFirmwareAutoUpdateAfterConnectEnabled = GetSetting("IsMobileFirmwareAutoUpdateAfterConnectEnabled", settings.IsMobileFirmwareAutoUpdateAfterConnectEnabled, s => log += " " + s);
            settings.IsMobileFirmwareAutoUpdateAfterStartEnabled = GetSetting("IsMobileFirmwareAutoUpdateAfterStartEnabled", settings.IsMobileFirmwareAutoUpdateAfterStartEnabled, s => log += " " + s);
            settings.IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled = GetSetting("IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled", settings.IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled, s => log += " " + s);
            settings.IsStationaryFirmwareAutoUpdateAfterConnectEnabled = GetSetting("IsStationaryFirmwareAutoUpdateAfterConnectEnabled", settings.IsStationaryFirmwareAutoUpdateAfterConnectEnabled, s => log += " " + s);
            settings.IsStationaryFirmwareAutoUpdateAfterStartEnabled = GetSetting("IsStationaryFirmwareAutoUpdateAfterStartEnabled", settings.IsStationaryFirmwareAutoUpdateAfterStartEnabled, s => log += " " + s);
            settings.IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled = GetSetting("IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled", settings.IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled, s => log += " " + s);
            settings.IsResultWindowDisplayDurationEnabled = GetSetting("IsResultWindowDisplayDurationEnabled", settings.IsResultWindowDisplayDurationEnabled, s => log += " " + s);
            // A null duration from the server enters as 0, so afterwards the property holds a
            // number, 0 when neither source gives one.
            settings.ResultWindowDisplayDuration = GetSetting("ResultWindowDisplayDuration", settings.ResultWindowDisplayDuration ?? 0, s => log += " " + s);
            _logger.Info("The following ClientSettings are used:" + log);

            return (settings, settingsError);
        }
        #endregion IDeviceManager members

        #region Private Helpers

        /// <summary>
        /// Overload for settings with no user level; it forwards a null user value.
        /// </summary>
        private T GetSetting<T>(string clientSettingKey, T serverSetting, Action<string> logMessage = null)
            where T : struct
        {
            return GetSetting(clientSettingKey, serverSetting, null, logMessage);
        }

        /// <summary>
        /// Resolves one struct setting by precedence: a non-null user value, then a non-null
        /// exe.config value read by key, then the server value, reporting the chosen source through
        /// logMessage. E.g. user null, config 5, server 10 returns 5 and logs "Key = 5 (from
        /// exe.config);".
        /// </summary>
        private T GetSetting<T>(string clientSettingKey, T serverSetting, T? userSetting = null, Action<string> logMessage = null)
            where T : struct
        {
            // Reading as T? lets null stand for no value, which a plain false or 0 could not.
            var clientSetting = _settingsManager.GetSetting<T?>(clientSettingKey);
            if (userSetting != null)
            {
                logMessage?.Invoke($"{clientSettingKey} = {userSetting.Value} (from user.config);");
                return userSetting.Value;
            }

            if (clientSetting != null)
            {
                logMessage?.Invoke($"{clientSettingKey} = {clientSetting.Value} (from exe.config);");
                return clientSetting.Value;
            }

            logMessage?.Invoke($"{clientSettingKey} = {serverSetting} (from server);");
            return serverSetting;
        }

        /// <summary>
        /// String settings have no user level; a null or empty exe.config value counts as absent
        /// and the server value is used, even if that is null or empty too.
        /// </summary>
        private string GetSetting(string clientSettingKey, string serverSetting, Action<string> logMessage = null)
        {
            var clientSetting = _settingsManager.GetSetting<string>(clientSettingKey);
            if (!string.IsNullOrEmpty(clientSetting))
            {
                logMessage?.Invoke(clientSettingKey + " = " + clientSetting + " (from exe.config);");
                return clientSetting;
            }

            logMessage?.Invoke(clientSettingKey + " = " + serverSetting + " (from server);");
            return serverSetting;
        }
        #endregion Private Helpers
    }
}
