/*
 * Integration tests that drive DeviceManager and WebClient against two server stub processes held
 * by NeonServerFixture. One stub is seeded with an upload folder, settings and a pending
 * configuration update. The other is started with no device licenses and no job import license.
 * xUnit shares one fixture across the class but builds a new test instance per test, so each test
 * gets its own settings, user config folder, logger and managers while the stubs keep their state
 * across tests. Each test that registers devices uses its own serial numbers.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Types;
using Xunit;
using Device = Selravik.Neon.Client.Core.Device.Device;
using FirmwareVersion = Selravik.Neon.Client.Core.Contracts.FirmwareVersion;
using KeywordType = Selravik.Neon.DeviceConfiguration.Shared.Model.KeywordType;

namespace Selravik.Neon.Client.Tests.Core
{
    public sealed class NeonServerFixture : IDisposable
    {
        public string UploadPath { get; } = TestPaths.NewTempDirectory();
        internal NeonServerProcess Server { get; }
        internal NeonServerProcess RestrictedServer { get; }

        public NeonServerFixture()
        {
            // The restricted stub starts on the thread pool so its startup overlaps with the main
            // stub's. Result then waits for it and rethrows any startup failure wrapped in an
            // AggregateException.
            var restricted = Task.Run(() => new NeonServerProcess("DeviceLicenses=0", "JobImportLicense=false"));
            // These overrides supply the values asserted later: the upload folder, a maximum size
            // of 42, disabled firmware auto-update and a pending update for PENDING-1.
            Server = new NeonServerProcess(
                "JobUploadPath=" + UploadPath,
                "JobImportSettings:MaximumJobImportFileSizeInMegaBytes=42",
                "JobImportSettings:IsAudioPlaybackEnabled=true",
                "ClientSettings:IsStationaryFirmwareAutoUpdateAfterStartEnabled=false",
                "CustomerSettings:SupportTel=+11 111",
                "PendingUpdates:0:SerialNumber=PENDING-1",
                "PendingUpdates:0:ShouldSyncComputerTime=true",
                "PendingUpdates:0:Values:Beep=Off");
            RestrictedServer = restricted.Result;
        }

        public void Dispose()
        {
            Server.Dispose();
            RestrictedServer.Dispose();
        }
    }

    /// <summary>The client's server jobs through DeviceManager / WebClient against the server stand-in.</summary>
    public class WebJobsTests : IClassFixture<NeonServerFixture>
    {
        private readonly NeonServerFixture _fixture;
        private readonly TestSettings _settings;
        private readonly TestLogger _logger = new TestLogger();
        private readonly string _userConfigPath = TestPaths.NewTempDirectory();
        private readonly WebClient _webClient;
        private readonly DeviceManager _deviceManager;

        /// <summary>
        /// The settings and WebClient come from the shared stub but are new for each test, so a
        /// test changing _settings affects only itself.
        /// </summary>
        public WebJobsTests(NeonServerFixture fixture)
        {
            _fixture = fixture;
            _settings = fixture.Server.Settings();
            // Gives each test its own user config folder, so a user.config written by one test
            // cannot reach another.
            _settings.Values[SettingsKey.UserConfigPath] = _userConfigPath;
            _webClient = fixture.Server.CreateWebClient(_settings);
            _deviceManager = CreateDeviceManager(_webClient, _settings);
        }

        private DeviceManager CreateDeviceManager(IWebClient webClient, ISettingsManager settings)
            => new DeviceManager(_logger, webClient, settings, new UserSettingsManager(settings, _logger), new FileAccessService(new FileService()));

        /// <summary>
        /// The default firmware "2.00" is below the "2.05" the stub offers, so a firmware task is
        /// expected.
        /// </summary>
        private static Device NewDpm(string serialNumber, string firmwareVersion = "2.00")
            => new Device { Type = DeviceTypeIdentifier.DPM8000, SerialNumber = serialNumber, Name = "DPM8000", FirmwareVersion = new FirmwareVersion(firmwareVersion) };

        [Fact]
        public async Task Device_is_registered_once_and_gets_its_firmware_task()
        {
            var device = NewDpm("REG-1");
            var id = await _deviceManager.CreateOrUpdateDeviceAsync(device);
            Assert.NotNull(id);
            // A second registration of the same device returns the same id instead of creating a
            // new one.
            Assert.Equal(id, await _deviceManager.CreateOrUpdateDeviceAsync(device));

            var (task, isSuccess) = await _deviceManager.GetFirmwareUpdateTaskAsync(device, id.Value);
            Assert.True(isSuccess);
            Assert.Equal("2.05", task.FirmwareVersion);

            // A device already at 2.05 gets no task, and the lookup still counts as a success.
            var upToDate = await _deviceManager.GetFirmwareUpdateTaskAsync(NewDpm("REG-1", "2.05"), id.Value);
            Assert.Equal((null, true), (upToDate.task, upToDate.isSuccess));

            // a failed task is not offered again
            await _deviceManager.DeviceTaskFailedAsync(task.TaskId);
            // After the failure report, the same device is no longer offered that task.
            Assert.Null((await _deviceManager.GetFirmwareUpdateTaskAsync(device, id.Value)).task);
        }

        [Fact]
        public async Task Firmware_is_downloaded_to_temp_under_its_file_name()
        {
            var device = NewDpm("FW-1");
            var id = await _deviceManager.CreateOrUpdateDeviceAsync(device);
            var (task, _) = await _deviceManager.GetFirmwareUpdateTaskAsync(device, id.Value);

            var path = await _deviceManager.PrepareFirmwareAsync(task);

            // The file is saved in the temp folder under the name the stub gives it; its content
            // is that name followed by the version.
            Assert.Equal(Path.Combine(Path.GetFullPath(Path.GetTempPath()), "DPM8000_FW_2.05.bin"), path);
            Assert.Equal("DPM8000_FW_2.05.bin 2.05", File.ReadAllText(path));
            // An unknown firmware id yields null rather than an exception.
            Assert.Null(await _deviceManager.PrepareFirmwareAsync(new FirmwareUpdateTaskModel { FirmwareId = 99 }));
        }

        [Fact]
        public async Task Job_is_uploaded_with_its_audio_file_info_once()
        {
            Assert.True((await _deviceManager.CanImportJobsAsync()).IsValid);
            var file = Path.Combine(TestPaths.NewTempDirectory(), "job1.dss");
            File.WriteAllText(file, "audio");
            var info = new AudioFileInfoModel { FileName = "job1.dss", Author = "AUTHOR1", JobNumber = 7, SerialNumber = "UP-1", CreationDate = new DateTime(2024, 1, 31) };

            await _deviceManager.UploadJobAsync(file, info);

            Assert.Equal("audio", File.ReadAllText(Path.Combine(_fixture.UploadPath, "job1.dss")));
            // The stub stores the audio file info as JSON next to the uploaded file.
            var stored = JObject.Parse(File.ReadAllText(Path.Combine(_fixture.UploadPath, "job1.dss.json")));
            Assert.Equal("AUTHOR1", (string)stored["Author"]);
            Assert.Equal(7, (int)stored["JobNumber"]);
            // Uploading the same job again is rejected with FileOperationError.
            var duplicate = await Assert.ThrowsAsync<ServiceException<ErrorType>>(() => _deviceManager.UploadJobAsync(file, info));
            Assert.Equal(ErrorType.FileOperationError, duplicate.ErrorType);
        }

        [Fact]
        public async Task Settings_come_from_user_config_then_exe_config_then_server()
        {
            // Sets up the three sources for the settings test. user.config turns playback off
            // while the exe.config values set it on, so the user value must win.
            File.WriteAllText(Path.Combine(_userConfigPath, "user.config"), "{\"IsAudioPlaybackEnabled\": false}");
            _settings.Values[SettingsKey.JobImport.JobBackupPath] = @"C:\backup";
            _settings.Values[SettingsKey.AudioPlayback.IsAudioPlaybackEnabled] = (bool?)true;
            _settings.Values[SettingsKey.ResultWindowDisplayDuration] = (int?)9;

            var (jobImport, jobImportError) = await _deviceManager.GetJobImportSettingsAsync();
            var (client, clientError) = await _deviceManager.GetClientSettingsAsync();
            var customer = await _webClient.Settings.GetCustomerSettingsAsync();

            Assert.Equal((SettingsError.None, SettingsError.None), (jobImportError, clientError));
            Assert.False(jobImport.IsAudioPlaybackEnabled);
            Assert.Equal(@"C:\backup", jobImport.JobBackupPath);
            // 42 comes only from the stub, so this checks that server values fill what the local
            // files leave unset.
            Assert.Equal(42, jobImport.MaximumJobImportFileSizeInMegaBytes);
            Assert.Equal(9, client.ResultWindowDisplayDuration);
            Assert.False(client.IsStationaryFirmwareAutoUpdateAfterStartEnabled);
            // Customer settings come straight from the WebClient, without DeviceManager.
            Assert.Equal("+11 111", customer.SupportTel);
        }

        [Fact]
        public async Task Unreachable_server_gives_default_settings_with_server_error()
        {
            // Nothing listens on this port, and the change affects only this test's settings.
            _settings.Values[SettingsKey.ServerUrl] = "http://127.0.0.1:1";
            var (settings, error) = await _deviceManager.GetJobImportSettingsAsync();
            Assert.Equal(SettingsError.ServerSettingsError, error);
            // With the server unreachable, the settings fall back to defaults, including a maximum
            // of 100.
            Assert.Equal(100, settings.MaximumJobImportFileSizeInMegaBytes);
            // DeviceManager turns the failure into a result, while the raw WebClient call below
            // throws NetworkCommunicationError.
            Assert.Equal(ErrorType.DefaultError, (await _deviceManager.CanImportJobsAsync()).Error);
            var exception = await Assert.ThrowsAsync<NeonWebException>(() => _webClient.Settings.GetClientSettingsAsync());
            Assert.Equal(ErrorType.NetworkCommunicationError, exception.ErrorType);
        }

        [Fact]
        public async Task Device_configuration_update_is_pending_until_finished()
        {
            var device = NewDpm("PENDING-1");
            var id = (await _deviceManager.CreateOrUpdateDeviceAsync(device)).Value;
            var endpoint = _webClient.DeviceConfiguration;

            // The seeded pending update makes the registered PENDING-1 device report values to
            // update.
            Assert.True((await _deviceManager.GetDeviceConfigurationState(id)).ShouldUpdateValues);
            var pending = await endpoint.GetPendingUpdateAsync(id);
            Assert.Equal(DeviceTypeEnum.PhilipsDpm8000, pending.DeviceType);
            Assert.True(pending.ShouldSyncComputerTime);
            Assert.Equal(("Beep", "Off"), (pending.Values.Single().ConfigurationEntryId, pending.Values.Single().TargetValue));
            var prepared = (await endpoint.GetWorkflowsPreparedForDevice(id)).ToArray();
            Assert.Equal(new[] { "LETTER", "REPORT" }, prepared.Single(w => w.KeywordType == KeywordType.JobType).Items.Select(i => i.Keyword));

            await endpoint.UpdateDeviceConfigurationFromDeviceAsync(id, new[] { new DeviceConfigurationValue("Beep", "On") });
            await endpoint.UpdateWorkflowsFromDeviceAsync(id, prepared);
            // Finishing with Failed leaves the update pending; only Success clears it.
            await endpoint.FinishDeviceUpdate(id, DeviceConfigurationUpdateState.Failed);
            Assert.True((await _deviceManager.GetDeviceConfigurationState(id)).ShouldUpdateValues);
            await endpoint.FinishDeviceUpdate(id, DeviceConfigurationUpdateState.Success);
            Assert.False((await _deviceManager.GetDeviceConfigurationState(id)).ShouldUpdateValues);
        }

        [Fact]
        public async Task Error_answers_become_NeonWebException()
        {
            var wrongKey = _fixture.Server.CreateWebClient(_fixture.Server.Settings("wrong-key"));
            var unauthorized = await Assert.ThrowsAsync<NeonWebException>(() => wrongKey.JobImport.CanImportJobsAsync());
            Assert.Equal(ErrorType.UserNotAuthorizedForOperation, unauthorized.ErrorType);

            // The unknown id comes back as the single argument of the exception.
            var unknownDevice = await Assert.ThrowsAsync<NeonWebException>(() => _webClient.DeviceConfiguration.GetPendingUpdateAsync(4711));
            Assert.Equal((ErrorType.DeviceIdNotValidError, 4711L), (unknownDevice.ErrorType, (long)unknownDevice.Args.Single()));
            // DeviceManager reports the same failure as a state error instead of throwing.
            Assert.Equal(DeviceConfigurationStateErrorEnum.RemoteServerUnavailableOnDeviceConfigurationProcess, (await _deviceManager.GetDeviceConfigurationState(4711)).Error);
        }

        [Fact]
        public async Task Encrypted_only_mode_sends_encrypted_keys_and_refuses_clear_ones()
        {
            // The shared key is encrypted with the same service type the client uses to decrypt
            // it.
            var encrypted = new Selravik.Neon.Client.Core.Services.ApiKeyEncryptionService(new DeviceScopedEncryptionService()).Encrypt(NeonServerProcess.ApiKey);
            var encryptedOnly = _fixture.Server.CreateWebClient(_fixture.Server.Settings(encrypted), ApiKeyEncryptionMode.AcceptEncryptedApiKeyOnly);
            Assert.True((await encryptedOnly.JobImport.CanImportJobsAsync()).IsValid);

            var clearKey = _fixture.Server.CreateWebClient(_settings, ApiKeyEncryptionMode.AcceptEncryptedApiKeyOnly);
            // The clear key in _settings is refused with a plain Exception whose message says the
            // key was expected to be encrypted.
            var refused = await Assert.ThrowsAsync<Exception>(() => clearKey.JobImport.CanImportJobsAsync());
            Assert.Contains("expected to be encrypted", refused.Message);
        }

        [Fact]
        public async Task Server_refusals_reach_the_client_as_results()
        {
            // Points at the restricted stub but keeps this test's user config folder.
            var settings = _fixture.RestrictedServer.Settings();
            settings.Values[SettingsKey.UserConfigPath] = _userConfigPath;
            var deviceManager = CreateDeviceManager(_fixture.RestrictedServer.CreateWebClient(settings), settings);

            // With no device licenses, registration returns null and logs the refusal through
            // _logger, which DeviceManager shares with this test.
            Assert.Null(await deviceManager.CreateOrUpdateDeviceAsync(NewDpm("LIC-1")));
            Assert.Contains(_logger.Messages, m => m.Contains("no valid license"));
            var canImport = await deviceManager.CanImportJobsAsync();
            Assert.Equal((false, ErrorType.JobImportLicenseNotAvailable), (canImport.IsValid, canImport.Error));
        }
    }
}
