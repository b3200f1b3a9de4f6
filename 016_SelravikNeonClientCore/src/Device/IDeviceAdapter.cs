using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.Client.Core.Device
{
    /// <summary>
    /// Establishes connections to devices and provides device communication functionality
    /// </summary>
    public interface IDeviceAdapter
    {
        /// <summary>
        /// Identifies the hw-type this adapter can handle, i.e. VID/PID combination of a device
        /// </summary>
        Guid AdapterId { get; }

        /// <summary>
        /// Raised when a device is connected to the computer and initialized successfully
        /// </summary>
        event EventHandler<DeviceEventArgs> DeviceConnected;

        /// <summary>
        /// Raised when a Device is disconnected from the computer
        /// </summary>
        event EventHandler<DeviceEventArgs> DeviceDisconnected;

        /// <summary>
        /// Raised when a firmware update has finished successfully
        /// </summary>
        event EventHandler<DeviceEventArgs> FirmwareUpdateCompleted;

        /// <summary>
        /// Raised when the firmware update has failed
        /// </summary>
        event EventHandler<DeviceErrorEventArgs> FirmwareUpdateFailed;

        /// <summary>
        /// Raised when the firmware update has proceeded
        /// </summary>
        event EventHandler<OperationProgressEventArgs> FirmwareUpdateProgress;

        /// <summary>
        /// Raised when progress of a device file operation (i.e. copy) has proceeded
        /// </summary>
        event EventHandler<OperationProgressEventArgs> FileOperationProgress;

        /// <summary>
        /// Returns a list of connected devices
        /// </summary>
        List<IDevice> ConnectedDevices { get; }

        bool IsInitialized { get; }

        /// <summary>
        /// Initializes the adapter to allow management of a device, and to start automatic monitoring of device connections
        /// </summary>
        void Initialize();

        /// <summary>
        /// Removes listeners and deinitializes the device adapter
        /// </summary>
        void Deinitialize();

        /// <summary>
        /// Pairs a device with a local firmware file for UpdateFirmwareAsync.
        /// </summary>
        FirmwareUpdateData GetFirmwareUpdateData(IDevice device, string firmwareFilePath);

        Task UpdateFirmwareAsync(FirmwareUpdateData firmwareUpdateData);

        Task<AudioFile[]> GetFileListAsync(IDevice device);

        /// <summary>
        /// Failures are returned as a FileOperationResult that carries only the error message.
        /// </summary>
        Task<FileOperationResult> CopyFileAsync(AudioFile file, string destinationPath, IDevice device);

        Task<FileOperationResult> DeleteFileAsync(AudioFile audioFile, IDevice device);

        /// <summary>
        /// Returns one value per entry that was read, as a read-only list.
        /// </summary>
        IReadOnlyList<DeviceConfigurationValue> ReadDeviceConfigurationValues(IDevice device, IEnumerable<IConfigurationEntry> configurationEntries);

        /// <summary>
        /// The result gives the value held before the write and whether the device value actually
        /// changed.
        /// </summary>
        UpdateDeviceConfigurationValueResult UpdateDeviceConfigurationValue(IDevice device, IConfigurationEntry configuration, string targetValue);

        void StartUpdateDeviceConfiguration(IDevice device);

        /// <summary>
        /// doUpdate is passed to the end of a configuration update that was begun with
        /// StartUpdateDeviceConfiguration.
        /// </summary>
        void FinishUpdateDeviceConfiguration(IDevice device, bool doUpdate);

        void SyncComputerTime(IDevice device);

        Task FormatCardAsync(IDevice device);

        void ResetToFactoryDefault(IDevice device);

        Task<bool> UpdateWelcomeScreenAsync(IDevice device, string welcomeImageFilePath);

        /// <summary>
        /// Returns one UpdateWorkflowsResult per written value, each with any exception raised
        /// while writing it.
        /// </summary>
        UpdateWorkflowsResult[] WriteWorkflows(IDevice device, IEnumerable<DeviceConfigurationWorkflow> workflow);

        DeviceConfigurationWorkflow[] ReadWorkflows(IDevice device);
    }
}
