/*
 * Drives a whole job import from start to finish. Each test puts recordings on a simulated DPM
 * device and starts the import through JobImportProgressViewModel. It then checks the files left
 * on the device, the server's upload folder, the backup folder and the process state. The
 * constructor starts a server process that writes uploads into a fresh temporary folder, builds a
 * DeviceManager against it and connects one device before initializing the adapter.
 * StartImportAsync wires the processor with inline dispatching and no delays. It returns the
 * navigation task still running, so a test can act while the import waits for a confirmation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using PIA.DpmCtrlLib;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Hardware.Philips.Providers;
using Selravik.Neon.Client.Processor;
using Selravik.Neon.Client.Tests.Core;
using Selravik.Neon.Client.ViewModel;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Xunit;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;

namespace Selravik.Neon.Client.Tests.Client
{
    /// <summary>
    /// The client's job import (JobImportProgressViewModel → JobImportProcessor) on a simulated DPM
    /// (PhilipsDpmDeviceAdapter over the SDK stand-in) against the Neon server stand-in.
    /// </summary>
    [Collection("SimulatedDevices")]
    public sealed class JobImportProcessorTests : IDisposable
    {
        /// <summary>
        /// The device's drive folder lives under this folder, so every test instance gets its own
        /// set of recordings.
        /// </summary>
        private readonly string _temp = TestPaths.NewTempDirectory();
        /// <summary>
        /// Passed to the server process as JobUploadPath, so an uploaded job shows up here as a
        /// plain file the tests can read.
        /// </summary>
        private readonly string _uploadPath = TestPaths.NewTempDirectory();
        private readonly NeonServerProcess _server;
        private readonly TestSettings _settings;
        private readonly DeviceManager _deviceManager;
        private readonly DPMDevice _dpm;
        private readonly PhilipsDpmDeviceAdapter _adapter;
        private readonly List<IDevice> _connected = new List<IDevice>();

        public JobImportProcessorTests()
        {
            _server = new NeonServerProcess("JobUploadPath=" + _uploadPath);
            _settings = _server.Settings();
            // A fresh user config folder keeps settings written by one test from leaking into
            // another.
            _settings.Values[SettingsKey.UserConfigPath] = TestPaths.NewTempDirectory();
            _settings.Values[SettingsKey.JobImport.JobImportRetryCount] = (int?)0;
            var logger = new TestLogger();
            _deviceManager = new DeviceManager(logger, _server.CreateWebClient(_settings), _settings, new UserSettingsManager(_settings, logger), new FileAccessService(new FileService()));
            _dpm = DPMControl.Connect(new DPMDevice("DPM8000", "00-11-22-33-55-01", "2.05", Path.Combine(_temp, "drive")));
            _adapter = new PhilipsDpmDeviceAdapter(new FileAccessService(new FileService()), logger, new WorkflowValidationSettings());
            // Collects every device the adapter reports. StartImportAsync calls Single() on this
            // list, so it throws unless exactly one device has connected.
            _adapter.DeviceConnected += (_, e) => _connected.Add(e.Device);
            _adapter.Initialize();
        }

        /// <summary>
        /// Tears down in reverse order of setup: the adapter first, then the simulated device, then
        /// the server.
        /// </summary>
        public void Dispose()
        {
            _adapter.Deinitialize();
            DPMControl.Disconnect(_dpm);
            _server.Dispose();
        }

        // recorded an hour ago, so the backup is within its retention time
        private void AddJob(string fileName, int size, bool finished)
            => _dpm.AddFile(fileName, Encoding.ASCII.GetBytes(new string('a', size)), "AUTHOR1", 1, finished, DateTime.Now.AddHours(-1), 1000, "AUTHOR1", "LETTER");

        /// <summary>
        /// Builds a new processor and view model for each import. CanImportJobsAsync and the job
        /// import settings both come from the server and are put into the parameter before
        /// navigation starts.
        /// </summary>
        private async Task<(JobImportProgressViewModel ViewModel, JobImportProcessorParameter Parameter, Task Navigation)> StartImportAsync()
        {
            var processor = new JobImportProcessor(new KeyLocalization(), _deviceManager, new InlineDispatcher(), new NoDelay(), new TestLogger(),
                new JobBackupService(new TestLogger(), new FileService()), new FileService(), _settings);
            var viewModel = new JobImportProgressViewModel(new Messenger(), processor, new InlineDispatcher());
            var state = new ProcessState();
            state.JobImport.JobImportValidation = await _deviceManager.CanImportJobsAsync();
            var parameter = new JobImportProcessorParameter
            {
                Device = _connected.Single(),
                Adapter = _adapter,
                Settings = (await _deviceManager.GetJobImportSettingsAsync()).settings,
                ProcessState = state
            };
            // The navigation task is handed back without being awaited, so the retry tests can
            // poll NeedsConfirmation and press a command while the import is still waiting.
            return (viewModel, parameter, viewModel.NavigateToAsync(parameter));
        }

        /// <summary>
        /// The size limit is 1 MB and big.dss has 1024 × 1024 + 1 bytes, which is one byte over.
        /// job1.dss has 10 bytes and is finished, so it is the only job that is uploaded, backed up
        /// and deleted.
        /// </summary>
        [Fact]
        public async Task Finished_jobs_are_backed_up_uploaded_and_deleted_unfinished_and_too_large_ones_stay()
        {
            var backupPath = TestPaths.NewTempDirectory();
            _settings.Values[SettingsKey.JobImport.IsJobBackupEnabled] = (bool?)true;
            _settings.Values[SettingsKey.JobImport.JobBackupPath] = backupPath;
            _settings.Values[SettingsKey.JobImport.MaximumJobImportFileSizeInMegaBytes] = (int?)1;
            AddJob("job1.dss", 10, finished: true);
            AddJob("draft.dss", 10, finished: false);
            AddJob("big.dss", 1024 * 1024 + 1, finished: true);

            var (viewModel, parameter, navigation) = await StartImportAsync();
            await navigation;
            // Results are read only after the processing-finished signal as well, not just after
            // navigation completes.
            await parameter.WaitForProcessingFinishedAsync();

            var jobImport = parameter.ProcessState.JobImport;
            // The names are sorted so the check does not depend on the order in which the device
            // lists its files.
            Assert.Equal(new[] { "big.dss", "draft.dss" }, _dpm.FileNames.OrderBy(n => n));
            Assert.Equal(new string('a', 10), File.ReadAllText(Path.Combine(_uploadPath, "job1.dss")));
            Assert.True(File.Exists(Path.Combine(backupPath, "job1.dss")));
            Assert.Equal("draft.dss", jobImport.IgnoredUnfinishedJobs.Single().FileInfo.FileName);
            Assert.Equal(1, jobImport.SuccessfullyImportedJobsCount);
            var big = jobImport.Jobs.Single(j => j.HasError);
            // KeyLocalization returns the resource key unchanged, so the localized error message
            // equals the key itself.
            Assert.Equal(("big.dss", "TextMaxFileSizeExceededError"), (big.File.FileInfo.FileName, big.LocalizedErrorMessage(new KeyLocalization())));
            Assert.False(File.Exists(Path.Combine(_uploadPath, "big.dss")));
            Assert.False(viewModel.NeedsConfirmation); // a too large job is not offered for retry
        }

        [Fact]
        public async Task Failed_upload_is_offered_for_retry_and_retried_from_the_upload()
        {
            AddJob("job2.dss", 10, finished: true);
            // With a wrong API key the download from the device still works but the upload fails.
            // The assertions below check exactly that state.
            _settings.Values[SettingsKey.ApiKey] = "wrong-key";

            var (viewModel, parameter, navigation) = await StartImportAsync();
            // Polls up to 100 × 50 ms, about 5 s, for the view model to ask for confirmation.
            for (var i = 0; i < 100 && !viewModel.NeedsConfirmation; i++) await Task.Delay(50);

            var job = parameter.ProcessState.JobImport.Jobs.Single();
            Assert.True(viewModel.NeedsConfirmation);
            // The caption is the resource key as KeyLocalization returns it.
            Assert.Equal("TEXTRETRYJOBIMPORT", viewModel.UpdateButtonCaption);
            Assert.True(job.HasError && job.IsDownloadedFromDevice && !job.IsUploadedToNeon);
            Assert.Equal(new[] { "job2.dss" }, _dpm.FileNames);

            // The correct key is restored before the retry, so the second upload attempt succeeds.
            _settings.Values[SettingsKey.ApiKey] = NeonServerProcess.ApiKey;
            viewModel.UpdateCommand.Execute(null);
            await navigation;
            await parameter.WaitForProcessingFinishedAsync();

            // The same job object is checked again, so the retry updates the existing entry
            // instead of adding a new one.
            Assert.True(job.IsSuccessfullyProcessed);
            Assert.False(parameter.ProcessState.JobImport.HasError);
            Assert.Empty(_dpm.FileNames);
            Assert.True(File.Exists(Path.Combine(_uploadPath, "job2.dss")));
        }

        [Fact]
        public async Task Declined_retry_finishes_with_the_job_left_on_the_device()
        {
            AddJob("job3.dss", 10, finished: true);
            _settings.Values[SettingsKey.ApiKey] = "wrong-key";

            var (viewModel, parameter, navigation) = await StartImportAsync();
            for (var i = 0; i < 100 && !viewModel.NeedsConfirmation; i++) await Task.Delay(50);
            // CancelCommand declines the offered retry. The import then finishes with one error,
            // and the recording stays on the device.
            viewModel.CancelCommand.Execute(null);
            await navigation;
            await parameter.WaitForProcessingFinishedAsync();

            Assert.Equal(1, parameter.ProcessState.JobImport.ErrorCount);
            Assert.Equal(new[] { "job3.dss" }, _dpm.FileNames);
        }
    }
}
