/*
 * Connects SpeechMike devices, reached through a SpeechMikeControl, to the common device adapter
 * by turning connect and disconnect events into Device records and by driving firmware upgrades.
 * On connect, the type name is checked against SupportedSmDevices, and the device's type and
 * display name come from that table's revision resolver. A firmware upgrade stores its
 * FirmwareUpdateData in a field that the progress and transfer-error handlers report against and
 * then clear, so only one update is tracked at a time. The configuration, workflow, card, clock,
 * reset and welcome-screen operations all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PIA.SpMikeCtrl;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Hardware.Philips.Models;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Types;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;

namespace Selravik.Neon.Client.Hardware.Philips.Providers
{
    public partial class PhilipsSmDeviceAdapter : DeviceAdapterBase
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Every device-info lookup, firmware parse and upgrade in this adapter goes through this
        /// control object.
        /// </summary>
        private SpeechMikeControl _speechMikeControl;
        /// <summary>
        /// Holds the update in progress. It is set when an upgrade starts and cleared on 100%
        /// progress, on a transfer error, or when starting fails. Starting a second update before
        /// the first ends replaces it.
        /// </summary>
        private FirmwareUpdateData _firmwareUpdateData;

        public PhilipsSmDeviceAdapter(IFileAccessService fileAccessService, ILogger logger)
            : base(fileAccessService, logger)
        {
            _logger = logger;
            _logger.Debug("Philips Speech Mike device adapter detected");
        }

        /// <summary>
        /// The same text is parsed on every read, so the identifier never changes.
        /// </summary>
        public override Guid AdapterId => new Guid("DD0FA6DF-9FE5-4D5F-B7D1-4DE8966B582B");

        /// <summary>
        /// Events raised at runtime resolve the device id through DeviceInfoFromId and mark the
        /// device as plugged in at runtime.
        /// </summary>
        private void SpeechMikeControlOnSpmEventDeviceConnected(int deviceId)
        {
            OnDeviceConnected(_speechMikeControl.DeviceInfoFromId[deviceId],
                DevicePluggedInType.OnRuntime);
        }

        /// <summary>
        /// An id with no match in ConnectedDevices is ignored, so no disconnect is raised for a
        /// device that was never reported.
        /// </summary>
        private void SpeechMikeControlOnSpmEventDeviceDisconnected(int deviceId)
        {
            var disconnectedDevice = ConnectedDevices.FirstOrDefault(d => d.Id == deviceId);
            if (disconnectedDevice == null)
                return;

            OnDeviceDisconnected(disconnectedDevice);
        }

        /// <summary>
        /// The deviceId is not checked; progress goes to the stored update's device, or null if
        /// there is none. At exactly 100 the update is reported complete and the field is cleared,
        /// so later events find null.
        /// </summary>
        private void SpeechMikeControlOnSpmEventFirmwareUpgradeProgress(int deviceId, int progress)
        {
            OnFirmwareUpdateProgress(_firmwareUpdateData?.Device, progress, false);
            if (progress == 100)
            {
                OnFirmwareUpdateCompleted(_firmwareUpdateData);
                _firmwareUpdateData = null;
            }
        }

        /// <summary>
        /// The enum value's name becomes the failure message, and then the stored update is
        /// cleared.
        /// </summary>
        private void SpeechMikeControlOnSpmEventFirmwareTransferError(int deviceId, spmFirmwareTransferError firmwareTransferError)
        {
            OnFirmwareUpdateFailed(_firmwareUpdateData, firmwareTransferError.ToString());
            _firmwareUpdateData = null;
        }

        /// <summary>
        /// Unknown type names are logged and dropped before anything is built, which keeps GetType
        /// and GetName from throwing on a missing key. The instance, product and vendor ids are
        /// cast to long.
        /// </summary>
        private void OnDeviceConnected(CSpmDeviceInfo deviceInfo, DevicePluggedInType pluggedInType)
        {
            if (!SupportedSmDevices.KnownDevices.ContainsKey(deviceInfo.DeviceTypeName))
            {
                _logger.Info($"{deviceInfo.DeviceTypeName} devices are not supported by Neon.");
                return;
            }

            var device = new Core.Device.Device
            {
                Id = (long)deviceInfo.InstanceID,
                ProductId = (long)deviceInfo.ProductID,
                SerialNumber = deviceInfo.SerialNumber,
                VendorId = (long)deviceInfo.VendorID,
                Type = GetType(deviceInfo.DeviceTypeName, deviceInfo.Revision),
                Name = GetName(deviceInfo.DeviceTypeName, deviceInfo.Revision),
                FirmwareVersion = GetFirmwareVersion(deviceInfo.FirmwareVersionMajor, deviceInfo.FirmwareVersionMinor),
                PluggedInType = pluggedInType,
                UniqueKey = deviceInfo.GetUniqueKey()
            };

            OnDeviceConnected(device);
        }

        /// <summary>
        /// Parses the firmware file only to learn the target version for this device. A file that
        /// cannot be opened or parsed is logged and gives null instead of an exception.
        /// </summary>
        public override FirmwareUpdateData GetFirmwareUpdateData(IDevice device, string firmwareFilePath)
        {
            IFirmwareData firmwareData;
            try
            {
                firmwareData = GetFirmwareData(firmwareFilePath);
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Invalid firmware version file for device type {device.Name}");
                return null; 
            }

            return new FirmwareUpdateData
            {
                Device = device,
                FirmwareFilePath = firmwareFilePath,
                TargetVersion = GetFirmwareVersion(firmwareData, device)
            };
        }

        /// <summary>
        /// Starts the upgrade and returns a completed task at once, because completion and failure
        /// are reported later through the progress and error handlers. The data is stored before
        /// the file is read so those handlers can find it.
        /// </summary>
        public override Task UpdateFirmwareAsync(FirmwareUpdateData firmwareUpdateData)
        {
            try
            {
                _firmwareUpdateData = firmwareUpdateData;
                // The file is read again here instead of reusing an earlier parse, and any
                // exception, including a failed cast, falls into the catch.
                var firmwareData = (CFirmwareData)GetFirmwareData(firmwareUpdateData.FirmwareFilePath);
                _speechMikeControl.UpgradeFirmware((int)firmwareUpdateData.Device.Id, firmwareData);
            }
            catch (Exception e)
            {
                OnFirmwareUpdateFailed(_firmwareUpdateData, e.Message);
                _firmwareUpdateData = null;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads the whole file into memory and passes the bytes to the control to parse. A missing
        /// file throws from the FileStream constructor.
        /// </summary>
        private IFirmwareData GetFirmwareData(string firmwareFilePath)
        {
            using (var sourceStream = new FileStream(firmwareFilePath, FileMode.Open, FileAccess.Read))
            {
                using (var reader = new BinaryReader(sourceStream))
                {
                    var data = reader.ReadBytes((int)sourceStream.Length);
                    return _speechMikeControl.CreateFirmwareData(data);
                }
            }
        }

        /// <summary>
        /// Maps the device's type to a firmware device type, then chooses the matching version
        /// fields.
        /// </summary>
        private static FirmwareVersion GetFirmwareVersion(
            IFirmwareData firmwareData,
            IDevice device)
            => GetFirmwareVersion(firmwareData, FirmwareDeviceTypeMapping.GetFirmwareDeviceType(device.Type));

        /// <summary>
        /// Premium Rev1 and Rev2 each have their own version fields, and when both parts of that
        /// field are zero the generic version is used instead. For example, a Rev2 device with Air
        /// version 0.0 and generic 2.5 gets 2.05. Every other type uses the generic version.
        /// </summary>
        internal static FirmwareVersion GetFirmwareVersion(
            IFirmwareData firmwareData,
            FirmwareDeviceType firmwareDeviceType)
        {
            switch (firmwareDeviceType)
            {
                case FirmwareDeviceType.PhilipsSpeechMikePremiumRev1:
                    if (firmwareData.FirmwareVersionMajorRevision1SpeechMikePremium == 0 &&
                        firmwareData.FirmwareVersionMinorRevision1SpeechMikePremium == 0)
                        return GetFirmwareVersion(firmwareData.FirmwareVersionMajor, firmwareData.FirmwareVersionMinor);
                    return GetFirmwareVersion(firmwareData.FirmwareVersionMajorRevision1SpeechMikePremium,
                        firmwareData.FirmwareVersionMinorRevision1SpeechMikePremium);
                case FirmwareDeviceType.PhilipsSpeechMikePremiumRev2:
                    if (firmwareData.FirmwareVersionMajorSpeechMikePremiumAir == 0 &&
                        firmwareData.FirmwareVersionMinorSpeechMikePremiumAir == 0)
                        return GetFirmwareVersion(firmwareData.FirmwareVersionMajor, firmwareData.FirmwareVersionMinor);
                    return GetFirmwareVersion(firmwareData.FirmwareVersionMajorSpeechMikePremiumAir,
                        firmwareData.FirmwareVersionMinorSpeechMikePremiumAir);
                default:
                    return GetFirmwareVersion(firmwareData.FirmwareVersionMajor, firmwareData.FirmwareVersionMinor);
            }
        }

        /// <summary>
        /// The minor part is padded to two digits, so major 3 with minor 7 gives 3.07 and with
        /// minor 12 gives 3.12.
        /// </summary>
        private static FirmwareVersion GetFirmwareVersion(ushort majorVersion, ushort minorVersion)
        {
            return new FirmwareVersion($"{majorVersion}.{minorVersion:00}");
        }

        /// <summary>
        /// Throws KeyNotFoundException for names not in the table, so callers must check first, as
        /// OnDeviceConnected does.
        /// </summary>
        private static Guid GetType(string deviceTypeName, spmRevision revision)
            => SupportedSmDevices.KnownDevices[deviceTypeName](revision);

        /// <summary>
        /// The display name comes from the resolved type identifier, so Rev1 and Rev2 of one model
        /// can get different names.
        /// </summary>
        private static string GetName(string deviceTypeName, spmRevision revision)
            => DeviceTypeResourceMapping.GetDeviceTypeName(GetType(deviceTypeName, revision));

        /// <summary>
        /// Disposing only calls Deinitialize.
        /// </summary>
        public override void Dispose()
        {
            Deinitialize();
        }

        /// <summary>
        /// This and every configuration-related override below throw the same
        /// NotSupportedException, so callers must not rely on them for this adapter.
        /// </summary>
        public override IReadOnlyList<DeviceConfigurationValue> ReadDeviceConfigurationValues(
            IDevice device,
            IEnumerable<IConfigurationEntry> configurationEntries)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override UpdateDeviceConfigurationValueResult UpdateDeviceConfigurationValue(
            IDevice device,
            IConfigurationEntry configuration,
            string targetValue)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override void StartUpdateDeviceConfiguration(IDevice device)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override void FinishUpdateDeviceConfiguration(IDevice device, bool doUpdate)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override void SyncComputerTime(IDevice device)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override Task FormatCardAsync(IDevice device)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override void ResetToFactoryDefault(IDevice device)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override Task<bool> UpdateWelcomeScreenAsync(IDevice device, string welcomeImageFilePath)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override UpdateWorkflowsResult[] WriteWorkflows(IDevice device,
            IEnumerable<DeviceConfigurationWorkflow> workflow)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        public override DeviceConfigurationWorkflow[] ReadWorkflows(IDevice device)
        {
            throw DeviceConfigurationNotSupportedException();
        }

        /// <summary>
        /// Each call returns a new instance, so separate throws never share one exception object.
        /// </summary>
        private static NotSupportedException DeviceConfigurationNotSupportedException()
        {
            return new NotSupportedException("Device Configuration is not supported by this adapter.");
        }
    }
}
