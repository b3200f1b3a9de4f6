/*
 * Adapts the COM SDK from interop.OlyAudCom to the DeviceAdapterBase contract. SDK connect and
 * disconnect notifications become Device objects keyed by the SDK handle, and every later call
 * resolves that handle back through _deviceManager. Configuration editing runs as a session:
 * StartUpdateDeviceConfiguration snapshots the device settings into _deviceSettings,
 * UpdateDeviceConfigurationValue and WriteWorkflows change that snapshot, and
 * FinishUpdateDeviceConfiguration optionally transfers it and then drops it. Firmware updates and
 * file copy or delete are started on SDK objects and report back through OlympusProgressEvent
 * callbacks. File operations turn those callbacks into an awaited Task, while firmware outcomes go
 * to the base class notification methods.
 */
using interop.OlyAudCom;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Hardware.Olympus.Helpers;
using Selravik.Neon.Client.Hardware.Olympus.Models;
using Selravik.Neon.Client.Hardware.Olympus.Models.SupportedDevices;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Types;
using Device = Selravik.Neon.Client.Core.Device.Device;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;
using FirmwareVersion = Selravik.Neon.Client.Core.Contracts.FirmwareVersion;
using KeywordType = Selravik.Neon.DeviceConfiguration.Shared.Model.KeywordType;

namespace Selravik.Neon.Client.Hardware.Olympus.Providers
{
    public partial class OlympusDeviceAdapter : DeviceAdapterBase
    {
        #region Constants
        /// <summary>
        /// Interface id passed to QueryRmFunctionInterface or QueryDvrFunctionInterface in
        /// GetFirmwareData to obtain the IOAFirmwareUpdate pointer.
        /// </summary>
        private static readonly Guid IID_IOAFirmwareUpdate = new Guid(0xd178db88, 0x730f, 0x493b, 0x8a, 0xc5, 0xbb, 0xd1, 0xb1, 0x17, 0xaa, 0x5f);

        /// <summary>
        /// Both Download and Delete run in this mode. The calls return before the work is done, and
        /// completion or failure arrives later through the OlympusProgressEvent passed with them.
        /// </summary>
        private const oaProcessingMode AsyncProcessingMode = oaProcessingMode.OA_FILECONTROL_PROCESSING_MODE_ASYNC;
        #endregion

        #region Global variable declaration
        private readonly ILogger _logger;
        private readonly IWorkflowValidationSettings _workflowValidationSettings;

        /// <summary>
        /// Resolves SDK handles, which double as IDevice.Id values, to SDK device objects. Every
        /// device-specific call in this class goes through it.
        /// </summary>
        private OADeviceManager _deviceManager;
        /// <summary>
        /// Pending settings of open configuration sessions, keyed by device Id. An entry exists
        /// only between StartUpdateDeviceConfiguration and FinishUpdateDeviceConfiguration. It is
        /// concurrent because sessions for different devices can be opened and closed
        /// independently.
        /// </summary>
        private ConcurrentDictionary<long, OlympusDsDeviceSettings> _deviceSettings;
        private FirmwareUpdateData _firmwareUpdateData;
        #endregion

        public OlympusDeviceAdapter(IFileAccessService fileAccessService, ILogger logger, IWorkflowValidationSettings workflowValidationSettings) : base(fileAccessService, logger)
        {
            // Created here so that the session methods can use the dictionary as soon as the
            // adapter exists.
            _deviceSettings = new ConcurrentDictionary<long, OlympusDsDeviceSettings>();
            _logger = logger;
            _workflowValidationSettings = workflowValidationSettings;
            _logger.Debug("Olympus device adapter detected");
        }

        /// <summary>
        /// A new Guid is built on each access, but it is always parsed from the same literal, so
        /// the value is stable.
        /// </summary>
        public override Guid AdapterId => new Guid("51EA4121-C467-42DF-ABCA-D8B1A5D58665");

        #region SDK Events
        /// <summary>
        /// SDK callback. The handle it receives is the same value stored as Device.Id, which lets a
        /// disconnect be matched against ConnectedDevices without asking the SDK.
        /// </summary>
        private void OnDeviceNotify(oaDeviceEvent deviceEvent, uint handle)
        {
            switch (deviceEvent)
            {
                case oaDeviceEvent.OA_EVENT_DEVICE_CONNECT:
                    var device = _deviceManager.GetDevice(handle);
                    OnDeviceConnected(device, DevicePluggedInType.OnRuntime);
                    break;
                case oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT:
                    // If no connected device has this Id, for example because it was filtered out
                    // as unsupported on connect, FirstOrDefault passes null to the base handler.
                    OnDeviceDisconnected(ConnectedDevices.FirstOrDefault(d => d.Id == handle));
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region Device connected/disconnected
        /// <summary>
        /// Builds the framework Device from the SDK device info and hands it to the base class,
        /// which tracks connected devices.
        /// </summary>
        private void OnDeviceConnected(OADevice deviceInfo, DevicePluggedInType pluggedInType)
        {
            // Checked first because GetType and GetName below index KnownDevices directly and
            // would throw KeyNotFoundException for an unknown name.
            if (!SupportedDevices.KnownDevices.ContainsKey(deviceInfo.DeviceName))
            {
                _logger.Info($"{deviceInfo.DeviceName} devices are not supported by Neon.");
                return;
            }

            // UniqueKey joins product id, serial number and device name with hyphens, so a unit
            // reporting ProductID 5, serial AB12 and name X gives "5-AB12-X".
            var device = new Device()
            {
                Id = deviceInfo.Handle,
                ProductId = deviceInfo.ProductID,
                SerialNumber = deviceInfo.SerialNumber,
                VendorId = deviceInfo.VendorID,
                Type = GetType(deviceInfo.DeviceName),
                Name = GetName(deviceInfo.DeviceName),
                FirmwareVersion = GetFirmwareVersion(deviceInfo.FirmwareVersion),
                PluggedInType = pluggedInType,
                UniqueKey = $"{deviceInfo.ProductID}-{deviceInfo.SerialNumber}-{deviceInfo.DeviceName}"
            };
            
            base.OnDeviceConnected(device);
        }

        /// <summary>
        /// Reads the target version from the firmware file without touching the device. Any
        /// failure, including an unreadable file, is logged and returns null instead of throwing,
        /// so callers must check for null.
        /// </summary>
        public override FirmwareUpdateData GetFirmwareUpdateData(IDevice device, string firmwareFilePath)
        {
            try
            {
                var firmwareInfo = new OAFirmwareInfo();
                firmwareInfo.Initialize(firmwareFilePath);
                return new FirmwareUpdateData()
                {
                    Device = device,
                    FirmwareFilePath = firmwareFilePath,
                    TargetVersion = GetFirmwareVersion(firmwareInfo.FirmwareVersion)
                };
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Invalid firmware version file for device type {device.Name}");
                return null;
            }
        }

        /// <summary>
        /// Returns an already completed Task as soon as StartUpdate returns. The actual result of
        /// the update arrives through the progress event handlers, which call the base firmware
        /// notification methods.
        /// </summary>
        public override Task UpdateFirmwareAsync(FirmwareUpdateData firmwareUpdateData)
        {
            IOAFirmwareUpdate firmwareData = null;
            try
            {
                firmwareData = GetFirmwareData(firmwareUpdateData.Device, firmwareUpdateData.FirmwareFilePath);

                var progressEvent = new OlympusProgressEvent();
                // The SDK error code is shown as eight lowercase hex digits, so an error of 255
                // becomes "Error Code 0x000000ff".
                progressEvent.OnFailed += (_, error) => OnFirmwareUpdateFailed(firmwareUpdateData, $"Error Code 0x{error:x8}");
                progressEvent.OnProgress += (_, e) => OnFirmwareUpdateProgress(
                    firmwareUpdateData.Device,
                    e.Percent,
                    e.ShowIndeterminate);
                progressEvent.OnCompleted += (_, _) => OnFirmwareUpdateCompleted(firmwareUpdateData);

                // start firmware update
                firmwareData.StartUpdate(progressEvent);
            }
            catch (Exception ex)
            {
                // Failures while obtaining the interface, preparing the file or starting the
                // update are reported through the same failure notification the progress event
                // uses, so callers see one failure path.
                OnFirmwareUpdateFailed(firmwareUpdateData, ex.Message);
                _firmwareUpdateData = null;
            }
            finally
            {
                if (firmwareData != null)
                {
                    // Runs on success and on failure once the try block has finished, releasing
                    // the runtime callable wrapper from GetFirmwareData.
                    Marshal.ReleaseComObject(firmwareData);
                }
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Picks the SDK query method by firmware device type. RecMic types use the Rm interface,
        /// OM System RecMic is rejected with NotSupportedException, and every other type goes
        /// through the Dvr interface. The returned object already has PrepareFirmware applied with
        /// the given file.
        /// </summary>
        private IOAFirmwareUpdate GetFirmwareData(IDevice device, string firmwareFilePath)
        {
            IntPtr firmwareDataPtr;

            var deviceFirmwareType = FirmwareDeviceTypeMapping.GetFirmwareDeviceType(device.Type);
            if (deviceFirmwareType == FirmwareDeviceType.OlympusRecMic)
            {
                var rmDevice = (IOARmDevice)_deviceManager.GetDevice((uint)device.Id);
                var iid = IID_IOAFirmwareUpdate;
                rmDevice.QueryRmFunctionInterface(ref iid, out firmwareDataPtr);
            }
            else if (deviceFirmwareType == FirmwareDeviceType.OmSystemRecMic)
            {
                throw new NotSupportedException($"currently we don't support firmware updates for OM System RecMic devices");
            }
            else
            {
                // dvr and ds-2 use the same interface type
                var dvrDevice = (IOADvrDevice)_deviceManager.GetDevice((uint)device.Id);
                var iid = IID_IOAFirmwareUpdate;
                dvrDevice.QueryDvrFunctionInterface(ref iid, out firmwareDataPtr);
            }

            // The wrapper holds its own reference to the COM object, so the raw pointer's
            // reference from the query call can be released right after.
            var firmwareData = (IOAFirmwareUpdate)Marshal.GetObjectForIUnknown(firmwareDataPtr);
            // release interface pointer here. because GetObjectForIUnknown will access a wrapper object that handles release
            Marshal.Release(firmwareDataPtr);

            // Called before the object is returned, so UpdateFirmwareAsync only has to call
            // StartUpdate.
            firmwareData.PrepareFirmware(firmwareFilePath);
            return firmwareData;
        }
        /// <summary>
        /// The major part is taken from bits 16 and up, and the minor part from the low byte padded
        /// to two digits. Bits 8 to 15 are not used. For example, 0x0002000C gives "2.12" and
        /// 0x00010305 gives "1.05".
        /// </summary>
        private static FirmwareVersion GetFirmwareVersion(uint firmwareVersion)
        {
            return new FirmwareVersion($"{(firmwareVersion >> 16)}.{(firmwareVersion & 0xFF):00}");
        }
        /// <summary>
        /// Looks up the device type Guid by SDK device name. It throws for names not in
        /// KnownDevices, which is why OnDeviceConnected filters those out first.
        /// </summary>
        private static Guid GetType(string deviceTypeName)
        {
            return SupportedDevices.KnownDevices[deviceTypeName];
        }
        private static string GetName(string deviceTypeName)
        {
            return DeviceTypeResourceMapping.GetDeviceTypeName(GetType(deviceTypeName));
        }
        #endregion

        /// <summary>
        /// Cleanup is delegated entirely to Deinitialize.
        /// </summary>
        public override void Dispose()
        {
            Deinitialize();
        }

        #region DeviceSettings
        /// <summary>
        /// Reads one settings snapshot and wraps it in a new OlympusDsDeviceSettings for each
        /// entry. It does not use _deviceSettings, so it works without an open configuration
        /// session. Every entry must implement IOlympusDsDeviceReaderWriter or the whole call
        /// throws.
        /// </summary>
        public override IReadOnlyList<DeviceConfigurationValue> ReadDeviceConfigurationValues(IDevice device, IEnumerable<IConfigurationEntry> configurationEntries)
        {
            var dvrDevice = GetDvrDevice(device);
            var deviceSettings = dvrDevice.GetDvrSettings();
            return configurationEntries
                .Select(entry =>
                {
                    var rawValue = ReadValueFromDevice(entry, new OlympusDsDeviceSettings() { OADvrSettings = deviceSettings, OADvrDevice = dvrDevice });
                    return new DeviceConfigurationValue(entry.Id, rawValue);
                })
                .ToList();
        }

        private string ReadValueFromDevice(IConfigurationEntry entry, OlympusDsDeviceSettings deviceSettings)
        {
            return entry is IOlympusDsDeviceReaderWriter readerWriter
                   ? readerWriter.ReadFromDevice(deviceSettings)
                   : throw new InvalidOperationException($"expected entry to be a {nameof(IOlympusDsDeviceReaderWriter)}");
        }

        /// <summary>
        /// Opens a configuration session. Because TryAdd is used, a second start for a device that
        /// already has a session keeps the existing pending settings and discards the new snapshot.
        /// </summary>
        public override void StartUpdateDeviceConfiguration(IDevice device)
        {
            var dvrDevice = GetDvrDevice(device);
            var deviceSettings = dvrDevice.GetDvrSettings();
            _deviceSettings.TryAdd(device.Id, new OlympusDsDeviceSettings() { OADvrSettings = deviceSettings, OADvrDevice = dvrDevice });
        }

        /// <summary>
        /// Requires an open session, otherwise GetPendingDeviceSettings throws
        /// KeyNotFoundException. The value is written only into the pending settings and reaches
        /// the device on FinishUpdateDeviceConfiguration with doUpdate set. The result always
        /// carries the value read before the write.
        /// </summary>
        public override UpdateDeviceConfigurationValueResult UpdateDeviceConfigurationValue(IDevice device, IConfigurationEntry configuration, string targetValue)
        {
            var pendingDeviceSettings = GetPendingDeviceSettings(device);
            var olympusEntry = configuration as IOlympusDsDeviceReaderWriter
                               ?? throw new InvalidOperationException($"expected entry to be a {nameof(IOlympusDsDeviceReaderWriter)}");
            var originalValue = olympusEntry.ReadFromDevice(pendingDeviceSettings);
            if (HasValueChanged(targetValue, originalValue))
            {
                olympusEntry.WriteToDevice(pendingDeviceSettings, targetValue);
                return new UpdateDeviceConfigurationValueResult(originalValue, ChangeTypeEnum.ValueChangedOnDevice);
            }

            return new UpdateDeviceConfigurationValueResult(originalValue, ChangeTypeEnum.ValueIsSameAsOnDevice);

            // String-typed entries compare exactly. All other types ignore case, so "True" against
            // "true" counts as unchanged and nothing is written.
            bool HasValueChanged(string newValue, string oldValue)
            {
                if (configuration.ValueType == typeof(string))
                {
                    return !string.Equals(newValue, oldValue, StringComparison.Ordinal);
                }
                return !string.Equals(newValue, oldValue, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Transfer sends the pending settings to the device only when doUpdate is set. The session
        /// entry is removed either way, so a discarded session leaves the device untouched.
        /// </summary>
        public override void FinishUpdateDeviceConfiguration(IDevice device, bool doUpdate)
        {
            if (doUpdate)
            {
                GetPendingDeviceSettings(device).OADvrSettings.Transfer();
            }

            _deviceSettings.TryRemove(device.Id, out _);
        }

        public override void SyncComputerTime(IDevice device)
        {
            var dvrDevice = GetDvrDevice(device);
            // Sends the local clock time, not UTC.
            dvrDevice.DateAndTime = DateTime.Now;
        }

        public override Task FormatCardAsync(IDevice device)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Acts on a freshly read settings object, separate from any pending session stored in
        /// _deviceSettings.
        /// </summary>
        public override void ResetToFactoryDefault(IDevice device)
        {
            var dvrDevice = GetDvrDevice(device);
            var deviceSettings = dvrDevice.GetDvrSettings();
            deviceSettings.Reset();
        }
        public override Task<bool> UpdateWelcomeScreenAsync(IDevice device, string welcomeImageFilePath)
        {
            // Returns false to report that no welcome screen was written.
            return Task.FromResult(false);
        }
        #endregion

        #region Workflows
        /// <summary>
        /// Requires an open configuration session. The current workflows are read once, and only
        /// workflows that are new or not equivalent are rewritten. Each one goes through four
        /// steps: reset the defaults, clear, write, and restore the active entry. The settings are
        /// transferred and reloaded after every step so that each step builds on what the device
        /// actually stored. The result lists per-item differences for each changed workflow.
        /// </summary>
        public override UpdateWorkflowsResult[] WriteWorkflows(IDevice device, IEnumerable<DeviceConfigurationWorkflow> workflows)
        {
            var updateWorkflowsResults = new List<UpdateWorkflowsResult>();
            var deviceSettings = GetPendingDeviceSettings(device);
            var deviceType = DeviceTypeEnumHelpers.MapFromGuidDeviceType(device.Type)
                             ?? throw new InvalidOperationException("workflow not supported for this device type");
            var currentWorkflows = ReadWorkflows(device);
            foreach (var workflow in workflows)
            {
                var oldWorkflow = currentWorkflows.GetWorkflow(workflow.KeywordType);
                if (oldWorkflow is null || !workflow.IsEquivalentTo(oldWorkflow))
                {
                    // The active entry from before the reset is kept so SetDefaultWorkflowValues
                    // can point back at it once the new workflow is written.
                    var oldActiveEntry = ResetDefaultWorkflowValues(workflow, deviceSettings);
                    SaveAndReloadSettings(device, deviceSettings);

                    ClearWorkflow(workflow, deviceType, deviceSettings);
                    SaveAndReloadSettings(device, deviceSettings);

                    WriteWorkflow(workflow, deviceSettings);
                    SaveAndReloadSettings(device, deviceSettings);

                    SetDefaultWorkflowValues(workflow, deviceType, deviceSettings, oldActiveEntry);
                    SaveAndReloadSettings(device, deviceSettings);

                    // Compared against oldWorkflow from the single read at the start, not against
                    // the intermediate device states.
                    updateWorkflowsResults.AddRange(GetUpdateWorkflowsResults(deviceType, workflow, oldWorkflow));
                }
            }

            return updateWorkflowsResults.ToArray();
        }

        /// <summary>
        /// Keeps the same OlympusDsDeviceSettings instance that _deviceSettings holds and gives it
        /// the freshly read device and settings through ReInit, so later steps and
        /// FinishUpdateDeviceConfiguration work on the reloaded state.
        /// </summary>
        private void SaveAndReloadSettings(IDevice device, OlympusDsDeviceSettings deviceSettings)
        {
            // save settings to device
            deviceSettings.OADvrSettings.Transfer();

            // read settings from device that are definitively stored
            // otherwise the old settings will be saved
            var dvrDevice = GetDvrDevice(device);
            var dvrSettings = dvrDevice.GetDvrSettings();
            deviceSettings.ReInit(dvrDevice, dvrSettings);
        }

        /// <summary>
        /// Walks slot indexes up to the maximum item count for this device type and keyword type,
        /// and reports each slot whose description differs. Slots empty on both sides are skipped.
        /// Items beyond the maximum are never reported.
        /// </summary>
        private List<UpdateWorkflowsResult> GetUpdateWorkflowsResults(DeviceTypeEnum deviceType, DeviceConfigurationWorkflow newWorkflow, DeviceConfigurationWorkflow oldWorkflow)
        {
            // Builds a description as the keyword, plus the sorted optional item names in
            // parentheses when there are any. For example, keyword K with optional items a and b
            // gives "K (a, b)". A null item gives null.
            string ToDescription(DeviceConfigurationWorkflowItem item)
            {
                if (item is null) return null;
                var optionalItems = item.GetSortedOptionalItems().ToList();
                return optionalItems.Any()
                       ? item.Keyword + " (" + string.Join(", ", optionalItems) + ")"
                       : item?.Keyword;
            }

            var updateWorkflowsResults = new List<UpdateWorkflowsResult>();
            for (var i = 0; i < _workflowValidationSettings.GetMaximumItemsCount(deviceType, newWorkflow.KeywordType); i++)
            {
                // A missing old workflow or a shorter item list counts as an empty slot. So if the
                // old items are [A] and the new ones are [A, B], index 1 is reported with OldValue
                // null and NewValue "B".
                var oldItem = oldWorkflow is null || i >= oldWorkflow.Items.Length ? null : oldWorkflow.Items[i];
                var newItem = i >= newWorkflow.Items.Length ? null : newWorkflow.Items[i];

                var oldItemDescription = ToDescription(oldItem);
                var newItemDescription = ToDescription(newItem);
                if ((oldItemDescription, newItemDescription) != (null, null))
                {
                    if (oldItemDescription != newItemDescription)
                    {
                        updateWorkflowsResults.Add(new UpdateWorkflowsResult
                        {
                            Index = i,
                            KeywordNumber = newWorkflow.KeywordNumber,
                            NewValue = newItemDescription,
                            OldValue = oldItemDescription
                        });
                    }
                }
            }

            return updateWorkflowsResults;
        }

        /// <summary>
        /// Restores the active entry for the author or job type list. When the lookup for
        /// oldActiveEntry returns null, it falls back to index 0. The index is set only when the
        /// list has entries, and any other keyword type throws NotSupportedException.
        /// </summary>
        private void SetDefaultWorkflowValues(DeviceConfigurationWorkflow workflow, DeviceTypeEnum deviceType, OlympusDsDeviceSettings deviceSettings, string oldActiveEntry)
        {
            switch (workflow.KeywordType)
            {
                case KeywordType.Author:
                    var authorIndex = GetWorkflowIndexOfId(workflow, deviceType, deviceSettings, oldActiveEntry);
                    if (deviceSettings.OADvrSettings.Advanced_AuthorList_CurrentEntryCount > 0)
                    {
                        deviceSettings.OADvrSettings.Advanced_AuthorList_ActiveEntryNo = authorIndex ?? 0;
                    }

                    break;
                case KeywordType.JobType:
                    var jobIndex = GetWorkflowIndexOfId(workflow, deviceType, deviceSettings, oldActiveEntry);
                    if (deviceSettings.OADvrSettings.Advanced_WorktypeList_EntryCount > 0)
                    {
                        deviceSettings.OADvrSettings.Advanced_WorktypeList_ActiveEntryNo = jobIndex ?? 0;
                    }

                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Always returns exactly count items. The named optional items come first in sorted order
        /// and are padded with empty items, and any extra named items are cut off by Take. With
        /// count 10 and three optional items, the result is three labelled items followed by seven
        /// empty ones.
        /// </summary>
        private static OA_DVROPTIONITEM[] GetOptionalItems(DeviceConfigurationWorkflowItem workflowItem, int count)
        {
            OA_DVROPTIONITEM CreateItem(string optionalItemName)
            {
                // Labelled items start blank with positions 1 to 20 and itemInput -1. Padding
                // items use default initial value and zero positions.
                return new OA_DVROPTIONITEM
                       {
                           label = optionalItemName,
                           defaultValue = string.Empty,
                           initailValue = oaOptionItemInitialValue.OA_OPTIONITEM_INITIALVALUE_BLANK,
                           itemInput = -1,
                           startPos = 1,
                           endPos = 20
                       };
            }

            OA_DVROPTIONITEM CreateEmptyItem(int i)
            {
                return new OA_DVROPTIONITEM
                       {
                           label = string.Empty,
                           defaultValue = string.Empty,
                           initailValue = oaOptionItemInitialValue.OA_OPTIONITEM_INITIALVALUE_DEFAULT,
                           itemInput = 0,
                           startPos = 0,
                           endPos = 0
                       };
            }

            var optionalItems = workflowItem.GetSortedOptionalItems().Select(CreateItem);
            var emptyItems = Enumerable.Range(0, count).Select(CreateEmptyItem);
            return optionalItems.Concat(emptyItems).Take(count).ToArray();
        }

        /// <summary>
        /// Empty author profile with priorityLevel preset to 7. All other fields keep their default
        /// values.
        /// </summary>
        private OA_AUTHORPROFILE CreateEmptyAuthorProfile() => new OA_AUTHORPROFILE { priorityLevel = 7 };

        /// <summary>
        /// Empty work type with ten unlabelled option item slots, each spanning positions 1 to 20.
        /// </summary>
        private OA_WORKTYPE CreateEmptyWorkType() => new OA_WORKTYPE
                                                     {
                                                         optionItem = Enumerable.Repeat(new OA_DVROPTIONITEM
                                                                                        {
                                                                                            initailValue = oaOptionItemInitialValue.OA_OPTIONITEM_INITIALVALUE_DEFAULT,
                                                                                            startPos = 1,
                                                                                            endPos = 20
                                                                                        }, 10)
                                                                                .ToArray()
                                                     };

        /// <summary>
        /// The reverse of building option items. For job types, it keeps only the labelled option
        /// items of the work type at index and numbers them by position among the kept ones, so
        /// labels ["A", "", "B"] give A with Order 0 and B with Order 1. Every other keyword type
        /// gets an empty array.
        /// </summary>
        private static DeviceConfigurationWorkflowOptionalItem[] GetOptionalItems(IOADvrSettings3 deviceSettings, KeywordType keywordType, ushort index)
        {
            return keywordType switch
            {
                KeywordType.JobType => deviceSettings
                                   .Advanced_WorktypeList_WorkType[index].optionItem
                                   .Where(x => !string.IsNullOrEmpty(x.label))
                                   .Select((x, i) => new DeviceConfigurationWorkflowOptionalItem
                                                     {
                                                         OptionalItemName = x.label,
                                                         Order = i
                                                     })
                                   .ToArray(),
                _ => Array.Empty<DeviceConfigurationWorkflowOptionalItem>()
            };
        }
        #endregion

        #region File Operations
        /// <summary>
        /// Device types that are not DVR types get an empty list. Any exception, including one
        /// while mapping a single file, is logged and also yields an empty list for the whole
        /// device, so callers cannot tell a failure from a device with no files.
        /// </summary>
        public override Task<AudioFile[]> GetFileListAsync(IDevice device)
        {
            try
            {
                if (!SupportedDevices.IsDvrDevice(device.Type))
                {
                    return Task.FromResult(Array.Empty<AudioFile>());
                }

                var result = new List<AudioFile>();
                var dvrDevice = GetDvrDevice(device);
                var deviceSettings = dvrDevice.GetDvrSettings();
                foreach (var mediaType in new[] { oaMediaType.OA_MEDIATYPE_BUILTIN, oaMediaType.OA_MEDIATYPE_REMOVABLE })
                {
                    // Walks every oaDeviceFolder value on both media types and lists only folders
                    // whose folder property has enable set to a non-zero value.
                    foreach (var deviceFolder in Enum.GetValues(typeof(oaDeviceFolder)).Cast<oaDeviceFolder>())
                    {
                        if (deviceSettings.get_Advanced_FolderPropertyList_FolderProperty(deviceFolder).enable != 0)
                        {
                            var fileInfos = dvrDevice.GetFileList(mediaType, deviceFolder).ToList();
                            result.AddRange(fileInfos.Select(fileInfo => ToAudioFile(fileInfo, device)));
                        }
                    }
                }
                return Task.FromResult(result.ToArray());
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Get file list failed for device {device.Name}.");
                return Task.FromResult(Array.Empty<AudioFile>());
            }
        }

        /// <summary>
        /// The cast to OlympusAudioFile runs inside the operation delegate, so a file not produced
        /// by ToAudioFile fails with an InvalidCastException. RunFileOperationAsync catches it and
        /// returns it as a failed result.
        /// </summary>
        public override async Task<FileOperationResult> CopyFileAsync(AudioFile file, string destinationPath, IDevice device)
        {
            return await RunFileOperationAsync(progressEvent =>
                                               {
                                                   var olympusAudioFile = (OlympusAudioFile)file;
                                                   var fileIo = new OAFileControl();
                                                   fileIo.Download(olympusAudioFile.DeviceFile, destinationPath, false, AsyncProcessingMode, progressEvent);
                                               },
                                               () => $"Copy file '{file?.FileInfo?.FileName}' failed.");
        }

        /// <summary>
        /// Same pattern as CopyFileAsync. The delete is started asynchronously and awaited through
        /// the progress event.
        /// </summary>
        public override async Task<FileOperationResult> DeleteFileAsync(AudioFile audioFile, IDevice device)
        {
            return await RunFileOperationAsync(progressEvent =>
                                               {
                                                   var olympusAudioFile = (OlympusAudioFile)audioFile;
                                                   var fileIo = new OAFileControl();
                                                   fileIo.Delete(olympusAudioFile.DeviceFile, AsyncProcessingMode, progressEvent);
                                               },
                                               () => $"Delete file '{audioFile?.FileInfo?.FileName}' failed.");
        }


        /// <summary>
        /// Turns the SDK's callback-based asynchronous file operations into an awaitable result.
        /// The operation is started with a fresh OlympusProgressEvent, and the method then waits
        /// until OnCompleted or OnFailed resolves the TaskCompletionSource. Exceptions thrown while
        /// starting and reported failures both end as a logged FileOperationResult.Failed, so the
        /// method does not throw to its caller.
        /// </summary>
        internal async Task<FileOperationResult> RunFileOperationAsync(Action<OlympusProgressEvent> fileOperation, Func<string> errorMessageProvider)
        {
            var tcs = new TaskCompletionSource<bool>();

            // Progress is forwarded with a null device and never as indeterminate.
            void OnLocalProgress(object sender, OlympusProgressEventArgs e) => OnFileOperationProgress(null, e.Percent, false);
            void OnLocalCompleted(object sender, EventArgs e) => tcs.SetResult(true);
            // The SDK error code is wrapped in an Exception so that awaiting tcs.Task rethrows it
            // into the catch below.
            void OnLocalFailed(object sender, int e) => tcs.SetException(new Exception($"Operation failed with error code {e}."));

            var progressEvent = new OlympusProgressEvent();
            progressEvent.OnProgress += OnLocalProgress;
            progressEvent.OnCompleted += OnLocalCompleted;
            progressEvent.OnFailed += OnLocalFailed;

            try
            {
                fileOperation.Invoke(progressEvent); // start

                await tcs.Task;
                return FileOperationResult.Successful();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, errorMessageProvider.Invoke());
                return FileOperationResult.Failed(ex);
            }
            finally
            {
                // The handlers are detached on every path so that the progress event does not keep
                // referring to this completion source after the operation ends.
                progressEvent.OnProgress -= OnLocalProgress;
                progressEvent.OnCompleted -= OnLocalCompleted;
                progressEvent.OnFailed -= OnLocalFailed;
            }
        }

        /// <summary>
        /// Assumes the handle belongs to a DVR-type device. Any other SDK device object makes the
        /// cast throw.
        /// </summary>
        private IOADvrDevice GetDvrDevice(IDevice device)
        {
            return (IOADvrDevice)_deviceManager.GetDevice((uint)device.Id);
        }

        /// <summary>
        /// Maps an SDK file entry to an OlympusAudioFile, keeping the SDK object in DeviceFile for
        /// later Download or Delete calls. User and workstation come from the local machine, not
        /// from the device. A DictationLength of 90500 ms becomes 1 minute 30.5 seconds. If the job
        /// number conversion throws, the whole listing in GetFileListAsync falls back to an empty
        /// array.
        /// </summary>
        private OlympusAudioFile ToAudioFile(OADeviceFile deviceFile, IDevice device)
        {
            var fileInfo = (IOAFile)deviceFile;
            return new OlympusAudioFile
                   {
                       DeviceFile = deviceFile,
                       FileInfo = new AudioFileInfoModel
                                  {
                                      FileName = fileInfo.FileName,
                                      Author = fileInfo.DssAuthorID,
                                      JobType = fileInfo.DssWorkTypeID,
                                      JobNumber = Convert.ToInt32(fileInfo.DssJobNumber),
                                      SerialNumber = device.SerialNumber,
                                      Username = Environment.UserName,
                                      Workstation = Environment.MachineName,
                                      CreationDate = fileInfo.FileProperty.creationTime,
                                      LastWriteDate = fileInfo.FileProperty.lastWriteTime
                                  },
                       IsJobFinished = !(fileInfo.DssDictationStatus == oaDssDictationStatus.OA_DSS_DICTATION_STATUS_RECORDING_PENDING),
                       DictationLength = TimeSpan.FromMilliseconds(fileInfo.AudioDuration),
                       FileSize = fileInfo.FileProperty.fileSize
                   };
        }

        #endregion

        /// <summary>
        /// Throws KeyNotFoundException when no session was opened with
        /// StartUpdateDeviceConfiguration, or when it has already been closed.
        /// </summary>
        private OlympusDsDeviceSettings GetPendingDeviceSettings(IDevice device)
        {
            return _deviceSettings[device.Id];
        }
    }
}
