/*
 * Abstract base for device adapters: subclasses supply every device operation, and this class
 * keeps the shared ConnectedDevices list and raises the events. Subclasses report changes through
 * the protected On* helpers. Each helper logs before raising its event, and the connect and
 * disconnect helpers also update the list. The firmware completion and failure helpers first
 * delete the firmware file named in the update data. File listing defaults to an empty result,
 * while copy and delete default to throwing, so only adapters that override them support file
 * operations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.Client.Core.Logger;

namespace Selravik.Neon.Client.Core.Device
{
	public abstract class DeviceAdapterBase : MarshalByRefObject, IDeviceAdapter, IDisposable
	{
		private readonly IFileAccessService _fileAccessService;
		private readonly ILogger _logger;

		/// <summary>
		/// Changed only by OnDeviceConnected, OnDeviceDisconnected and Deinitialize; duplicates are
		/// not checked, so reporting the same device twice adds it twice.
		/// </summary>
		public List<IDevice> ConnectedDevices { get; }
		public bool IsInitialized { get; protected set; }

		public abstract void Initialize();
		public abstract Guid AdapterId { get; }
		public abstract FirmwareUpdateData GetFirmwareUpdateData(IDevice device, string firmwareFilePath);
		public abstract Task UpdateFirmwareAsync(FirmwareUpdateData firmwareUpdateData);

		public event EventHandler<DeviceEventArgs> DeviceConnected;
		public event EventHandler<DeviceEventArgs> DeviceDisconnected;
		public event EventHandler<DeviceEventArgs> FirmwareUpdateCompleted;
		public event EventHandler<DeviceErrorEventArgs> FirmwareUpdateFailed;
		public event EventHandler<OperationProgressEventArgs> FirmwareUpdateProgress;
		public event EventHandler<OperationProgressEventArgs> FileOperationProgress;

		public abstract void Dispose();

		protected DeviceAdapterBase(IFileAccessService fileAccessService, ILogger logger)
		{
			_fileAccessService = fileAccessService;
			_logger = logger;
			ConnectedDevices = new List<IDevice>();
		}

		/// <summary>
		/// Empties the list without raising DeviceDisconnected for the devices dropped; overrides
		/// should call this base to keep the list cleared.
		/// </summary>
		public virtual void Deinitialize()
		{
			ConnectedDevices.Clear();
		}

		public abstract IReadOnlyList<DeviceConfigurationValue> ReadDeviceConfigurationValues(IDevice device, IEnumerable<IConfigurationEntry> configurationEntries);
		public abstract UpdateDeviceConfigurationValueResult UpdateDeviceConfigurationValue(IDevice device, IConfigurationEntry configuration, string targetValue);
		public abstract void StartUpdateDeviceConfiguration(IDevice device);
		public abstract void FinishUpdateDeviceConfiguration(IDevice device, bool doUpdate);
		public abstract void SyncComputerTime(IDevice device);
		public abstract Task FormatCardAsync(IDevice device);
		public abstract void ResetToFactoryDefault(IDevice device);
		public abstract Task<bool> UpdateWelcomeScreenAsync(IDevice device, string welcomeImageFilePath);
		public abstract UpdateWorkflowsResult[] WriteWorkflows(IDevice device, IEnumerable<DeviceConfigurationWorkflow> workflow);
		public abstract DeviceConfigurationWorkflow[] ReadWorkflows(IDevice device);

		/// <summary>
		/// Adapters without file support report no files here instead of failing, unlike copy and
		/// delete below.
		/// </summary>
		public virtual Task<AudioFile[]> GetFileListAsync(IDevice device)
		{
			return Task.FromResult(Array.Empty<AudioFile>());
		}

		public virtual Task<FileOperationResult> CopyFileAsync(AudioFile file, string destinationPath, IDevice device)
		{
			throw new NotSupportedException("Copy file operation is not supported by this adapter.");
		}

		public virtual Task<FileOperationResult> DeleteFileAsync(AudioFile audioFile, IDevice device)
		{
			throw new NotSupportedException("Delete file operation is not supported by this adapter.");
		}

		/// <summary>
		/// The device is added before the event fires, so handlers already find it in
		/// ConnectedDevices.
		/// </summary>
		protected void OnDeviceConnected(IDevice device)
		{
			_logger.Info($"Device {device.Name} ({device.SerialNumber}) connected.");
			ConnectedDevices.Add(device);
			DeviceConnected?.Invoke(this, new DeviceEventArgs(device));
		}

		protected virtual void OnDeviceDisconnected(IDevice device)
		{
			_logger.Info($"Device {device.Name} ({device.SerialNumber}) disconnected.");
			// Remove matches by Equals, which for the shown Device class is reference identity, so
			// the same instance must be passed as on connect; the event still fires if nothing was
			// removed.
			ConnectedDevices.Remove(device);
			DeviceDisconnected?.Invoke(this, new DeviceEventArgs(device));
		}

		protected virtual void OnFirmwareUpdateProgress(IDevice device, int percent, bool showIndeterminate)
		{
			// The total is fixed at 100, so percent is read on a 0 to 100 scale.
			FirmwareUpdateProgress?.Invoke(this, new OperationProgressEventArgs(device, percent, 100, showIndeterminate));
		}

		protected void OnFirmwareUpdateCompleted(FirmwareUpdateData firmwareUpdateData)
		{
			// The firmware file is deleted before the event fires, both on success and on failure,
			// so handlers cannot rely on it still existing.
			DeleteFirmwareFile(firmwareUpdateData.FirmwareFilePath);
			// The "from" version is read from the device's FirmwareVersion, so it shows the old
			// version only if that value has not been updated yet.
			_logger.Info($"Firmware of device {firmwareUpdateData.Device.Name} ({firmwareUpdateData.Device.SerialNumber}) successfully upgraded / downgraded from {firmwareUpdateData.Device.FirmwareVersion} to {firmwareUpdateData.TargetVersion}");
			FirmwareUpdateCompleted?.Invoke(this, new DeviceEventArgs(firmwareUpdateData.Device));
		}

		protected void OnFirmwareUpdateFailed(FirmwareUpdateData firmwareUpdateData, string errorMessage)
		{
			DeleteFirmwareFile(firmwareUpdateData.FirmwareFilePath);
			_logger.Error($"Firmware of device {firmwareUpdateData.Device.Name} ({firmwareUpdateData.Device.SerialNumber}) could not be upgraded / downgraded. {errorMessage}");
			FirmwareUpdateFailed?.Invoke(this, new DeviceErrorEventArgs(firmwareUpdateData.Device, errorMessage));
		}

		protected virtual void OnFileOperationProgress(IDevice device, int percent, bool showIndeterminate)
		{
			FileOperationProgress?.Invoke(this, new OperationProgressEventArgs(device, percent, 100, showIndeterminate));
		}

		private void DeleteFirmwareFile(string fileName)
		{
			// A missing file is skipped silently; otherwise the code waits up to 10 seconds for
			// access, logging through the callbacks, and then deletes whatever the wait yields.
			if (File.Exists(fileName))
			{
				_fileAccessService.WaitForFileAccess(fileName, TimeSpan.FromSeconds(10), info => { _logger.Info(info); }, error => { _logger.Error(error); }
				);
				File.Delete(fileName);
			}
		}
	}
}
