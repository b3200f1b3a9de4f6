using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Processor;

/// <summary>
/// Imports the device's dictations: each job is copied to a local folder, backed up, uploaded to
/// Neon and deleted from the device. Unfinished jobs are left on the device when the settings ask
/// for finished jobs only; too large jobs are not imported. Failed jobs can be retried from the
/// dialog, continuing with the step that failed.
/// </summary>
public class JobImportProcessor : ProcessorBase<JobImportProcessorParameter>
{
	private readonly IJobBackupService _jobBackupService;

	private readonly IFileService _fileService;

	private readonly ISettingsManager _settingsManager;

	private readonly TaskCompletionSource<bool> _importFinished = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

	private TaskCompletionSource<bool> _retryDecision;

	public JobImportProcessor(INeonClientLocalizationService localizationService, IDeviceManager deviceManager, IWpfDispatcher wpfDispatcher, ITaskDelayer taskDelayer, ILogger logger, IJobBackupService jobBackupService, IFileService fileService, ISettingsManager settingsManager)
		: base(localizationService, deviceManager, wpfDispatcher, taskDelayer, logger)
	{
		_jobBackupService = jobBackupService;
		_fileService = fileService;
		_settingsManager = settingsManager;
	}

	private JobImportSettingsModelForClient Settings => Parameter.Settings;

	private IJobImportState JobImport => State.JobImport;

	private ulong MaximumFileSize => Settings.MaximumJobImportFileSizeInMegaBytes.ToBytes();

	protected override async Task ExecuteProcessConcreteAsync()
	{
		if (_retryDecision != null)
		{
			// The retry button runs through the base class's update handler and lands here: the
			// run that offered the retry does it, and this call ends together with that run.
			_retryDecision.TrySetResult(true);
			await _importFinished.Task;
			return;
		}

		try
		{
			// These validation errors mean that the server cannot take jobs: nothing is imported, the
			// protocol shows the error.
			if (JobImport.JobImportValidation?.ShouldErrorBeShownInUserInterface() == true)
			{
				ViewModel.ReportProgress(Localize("TextJobImportDirectoryNotAvailableError"), false);
				await DelayUiAsync();
				return;
			}

			ViewModel.ReportProgress(Localize("TextJobImportStatusInitialize"));
			await ReadJobsAsync();
			_jobBackupService.CreateBackupDirectory(Settings);

			do
			{
				await ImportOpenJobsAsync();
			}
			while (await OfferRetryAsync());

			_jobBackupService.CleanupBackupDirectory(Settings);
			ViewModel.ReportProgress(Localize("TextProcessingFinished"), false, 100);
			if (JobImport.HasSuccessfullyImportedJobs)
			{
				ViewModel.WarningInfo = Localize("TextCheckJobsOnDevice");
			}
			await DelayUiAsync();
		}
		finally
		{
			_importFinished.TrySetResult(true);
		}
	}

	private async Task ReadJobsAsync()
	{
		var files = await Parameter.Adapter.GetFileListAsync(Parameter.Device);
		foreach (var file in files)
		{
			if (Settings.IsImportFinishedJobsOnlyEnabled && !file.IsJobFinished)
			{
				JobImport.IgnoredUnfinishedJobs.Add(file);
			}
			else
			{
				JobImport.Jobs.Add(new FileUploadState(file));
			}
		}
		Logger.Info($"{JobImport.Jobs.Count} job(s) to import and {JobImport.IgnoredUnfinishedJobs.Count} unfinished job(s) ignored on device {Parameter.Device.Name} ({Parameter.Device.SerialNumber}).");
	}

	/// <summary>
	/// Runs every job that has not been processed yet or failed before.
	/// </summary>
	private async Task ImportOpenJobsAsync()
	{
		var jobs = JobImport.Jobs;
		for (var i = 0; i < jobs.Count; i++)
		{
			if (jobs[i].IsSuccessfullyProcessed || State.CancellationToken.IsCancellationRequested)
			{
				continue;
			}
			ViewModel.ReportProgress(Localize("TextImportJobXOfY", i + 1, jobs.Count), false, JobImport.PercentUploaded);
			await ImportJobAsync(jobs[i]);
		}
	}

	private async Task ImportJobAsync(FileUploadState job)
	{
		var fileInfo = job.File.FileInfo;
		job.ErrorMessage = null;
		job.LocalizedErrorMessage = null;
		job.IsCurrentlyUploading = true;
		try
		{
			if (job.File.FileSize > MaximumFileSize)
			{
				var fileSize = $"{job.File.FileSize / 1024.0 / 1024.0:0.##} MB";
				job.ErrorMessage = $"The file '{fileInfo.FileName}' of {fileSize} exceeds the maximum file size of {Settings.MaximumJobImportFileSizeInMegaBytes} MB.";
				job.LocalizedErrorMessage = l => l.GetLocalizedString("TextMaxFileSizeExceededError", fileInfo.FileName, fileSize, Settings.MaximumJobImportFileSizeInMegaBytes);
				return;
			}

			var localPath = GetLocalPath(job.File);
			if (!job.IsDownloadedFromDevice)
			{
				var copyResult = await Parameter.Adapter.CopyFileAsync(job.File, localPath, Parameter.Device);
				if (!copyResult.IsSuccessful)
				{
					job.ErrorMessage = copyResult.ErrorText;
					return;
				}
				job.IsDownloadedFromDevice = true;
				job.HasBackupFailed = _jobBackupService.CreateJobBackup(localPath, fileInfo, Settings) == JobBackupResult.Error;
				if (job.HasBackupFailed)
				{
					job.LocalizedWarningMessage = l => l.GetLocalizedString("TextBackupFailed");
				}
			}

			if (!job.IsUploadedToNeon)
			{
				await UploadAsync(localPath, fileInfo);
				job.IsUploadedToNeon = true;
				_fileService.DeleteFileIfExists(localPath);
			}

			if (!job.IsDeletedFromDevice)
			{
				var deleteResult = await Parameter.Adapter.DeleteFileAsync(job.File, Parameter.Device);
				if (!deleteResult.IsSuccessful)
				{
					job.ErrorMessage = deleteResult.ErrorText;
					return;
				}
				job.IsDeletedFromDevice = true;
			}
			Logger.Info($"Job '{fileInfo.FileName}' imported from device {Parameter.Device.SerialNumber}.");
		}
		catch (Exception exception)
		{
			job.ErrorMessage = exception.Message;
			if (exception is ServiceException<ErrorType> { ErrorType: ErrorType.JobImportDirectoryNotAvailable })
			{
				job.LocalizedErrorMessage = l => l.GetLocalizedString("TextJobImportDirectoryNotAvailableError");
			}
		}
		finally
		{
			job.IsCurrentlyUploading = false;
			if (job.HasError)
			{
				Logger.Error($"Import of job '{fileInfo.FileName}' from device {Parameter.Device.SerialNumber} failed: {job.ErrorMessage}");
			}
		}
	}

	/// <summary>
	/// JobImportRetryCount further attempts, JobImportRetryDelayMs apart (defaults 3 and 1000).
	/// </summary>
	private async Task UploadAsync(string localPath, AudioFileInfoModel fileInfo)
	{
		var retryCount = _settingsManager.GetSetting<int?>(SettingsKey.JobImport.JobImportRetryCount) ?? 3;
		var retryDelay = TimeSpan.FromMilliseconds(_settingsManager.GetSetting<int?>(SettingsKey.JobImport.JobImportRetryDelayMs) ?? 1000);
		await Selravik.Core.Extensions.TaskExtensions.Retry(() => DeviceManager.UploadJobAsync(localPath, fileInfo), retryCount, () => TaskDelayer.DelayAsync(retryDelay));
	}

	private string GetLocalPath(AudioFile file)
	{
		var directory = Path.Combine(Path.GetTempPath(), "NeonJobImport", Parameter.Device.SerialNumber);
		_fileService.CreateDirectory(directory);
		return Path.Combine(directory, file.FileInfo.FileName);
	}

	/// <summary>
	/// Offers a retry while a job that can still succeed has failed and the device is connected;
	/// true when the user asks for it, false on cancel or when the device is unplugged.
	/// </summary>
	private async Task<bool> OfferRetryAsync()
	{
		var canRetry = JobImport.Jobs.Any(j => j.HasError && j.File.FileSize <= MaximumFileSize) &&
			!State.CancellationToken.IsCancellationRequested &&
			Parameter.Adapter.ConnectedDevices.Any(d => d.Id == Parameter.Device.Id);
		if (!canRetry)
		{
			return false;
		}

		_retryDecision = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		Parameter.Adapter.DeviceDisconnected += OnDeviceDisconnected;
		ViewModel.ReportProgress(Localize("TextRetryJobImport"), false, JobImport.PercentUploaded);
		ViewModel.UpdateButtonCaption = Localize("TextRetryJobImport").ToUpper(CultureInfo.CurrentUICulture);
		ViewModel.NeedsConfirmation = true;
		try
		{
			return await _retryDecision.Task;
		}
		finally
		{
			Parameter.Adapter.DeviceDisconnected -= OnDeviceDisconnected;
			ViewModel.NeedsConfirmation = false;
			_retryDecision = null;
		}
	}

	private void OnDeviceDisconnected(object sender, DeviceEventArgs args)
	{
		if (args.Device.Id == Parameter.Device.Id)
		{
			_retryDecision?.TrySetResult(false);
		}
	}

	protected override void OnCancelButtonClicked(object sender, EventArgs e)
	{
		// While a retry is offered, cancel only declines it; the import run then finishes.
		if (_retryDecision != null)
		{
			_retryDecision.TrySetResult(false);
			return;
		}
		base.OnCancelButtonClicked(sender, e);
	}

	private string Localize(string key, params object[] args)
	{
		return LocalizationService.GetLocalizedString(key, args);
	}
}
