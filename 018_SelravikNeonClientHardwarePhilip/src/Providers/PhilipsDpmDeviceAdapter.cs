/*
 * Connects Philips DPM dictation recorders to the device layer through the DPM and SpeechMike COM
 * controls, and handles device connection, firmware and welcome-screen uploads, configuration,
 * keyword workflows, and file listing, copying and deletion. Initialize first scans for devices
 * that are already attached, then attaches handlers to the DPM control's events and starts it.
 * Connect and disconnect events become device objects that the base class tracks. Configuration
 * and workflow writes use a two-step pattern: StartUpdateDeviceConfiguration stores a settings
 * object per device id, and later writes go to it. FinishUpdateDeviceConfiguration assigns that
 * object back to the device or discards it. File operations wrap the control's begin-style calls
 * and completion events in tasks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Hardware.Philips.Models;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Selravik.Neon.Web.Contracts;
using Selravik.Neon.Web.Contracts.Devices;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Mapping;
using PIA.DpmCtrlLib;
using PIA.SpMikeCtrl;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;

namespace Selravik.Neon.Client.Hardware.Philips.Providers
{
    /// <summary>
    /// Device ids from the DPM control are used directly as Device.Id and cast back to int to index
    /// DPMDevice. Every operation after Initialize assumes _dpmControl is non-null.
    /// </summary>
    public class PhilipsDpmDeviceAdapter : DeviceAdapterBase
    {
        private readonly ILogger _logger;
        private readonly IWorkflowValidationSettings _workflowValidationSettings;
        
        /// <summary>
        /// Set in Initialize and cleared in Deinitialize. Event handlers and every device lookup go
        /// through this instance.
        /// </summary>
        private DPMControl _dpmControl;
        /// <summary>
        /// Holds the unique keys of supported devices found before the DPM control started.
        /// GetPluggedInType removes each key when it is first used.
        /// </summary>
        private HashSet<string> _devicesConnectedOnStartup;
        /// <summary>
        /// Pending settings per device id. An entry exists from StartUpdateDeviceConfiguration
        /// until FinishUpdateDeviceConfiguration, and every write in between goes to this object.
        /// </summary>
        private readonly ConcurrentDictionary<long, IDPMDeviceSettings> _deviceSettings = new ConcurrentDictionary<long, IDPMDeviceSettings>();

        public PhilipsDpmDeviceAdapter(IFileAccessService fileAccessService, ILogger logger, IWorkflowValidationSettings workflowValidationSettings) : base(fileAccessService, logger)
        {
            _logger = logger;
            _workflowValidationSettings = workflowValidationSettings;
            _logger.Debug("Philips Dpm device adapter detected");
        }

        public override Guid AdapterId { get; } = new Guid("678AB810-4816-426D-A360-18CE63666C23");

        /// <summary>
        /// The SpeechMike scan runs first, so devices the DPM control then reports count as
        /// plugged in on startup.
        /// </summary>
        public override void Initialize()
        {
            // Connect events call GetPluggedInType, which reads this set, so the set must be
            // filled before any handler is attached or the control is started.
            _devicesConnectedOnStartup = GetDevicesConnectedOnStartup();
            _dpmControl = new DPMControl();
            _dpmControl.DPMEventDeviceReady += DpmControlDPMEventDeviceReady;
            _dpmControl.DPMEventDeviceDisconnected += DpmControlDPMEventDeviceDisconnected;
            _dpmControl.DPMEventProgress += DpmControlDPMEventProgress;
            // Handlers are attached before Initialize, so connect events raised while the control
            // starts are not lost.
            _dpmControl.Initialize();
            IsInitialized = true;
        }

        public override void Deinitialize()
        {
            // The null check makes a second call, for example Deinitialize followed by Dispose,
            // skip the control and only reset the flag and the base state.
            if (_dpmControl != null)
            {
                _dpmControl.DPMEventDeviceReady -= DpmControlDPMEventDeviceReady;
                _dpmControl.DPMEventDeviceDisconnected -= DpmControlDPMEventDeviceDisconnected;
                _dpmControl.DPMEventProgress -= DpmControlDPMEventProgress;
                _dpmControl.Deinitialize();
                // Clearing the field means a later device lookup fails with a
                // NullReferenceException until Initialize runs again.
                _dpmControl = null;
            }
            IsInitialized = false;
            base.Deinitialize();
        }

        private void DpmControlDPMEventDeviceReady(int deviceId)
        {
            // The raw id from the control becomes the device id. Filtering and mapping happen in
            // OnDeviceConnected.
            OnDeviceConnected(deviceId);
        }

        private void DpmControlDPMEventDeviceDisconnected(int deviceId)
        {
            // Unsupported devices were never added to ConnectedDevices, so their disconnect events
            // find no match and are ignored here.
            var device = ConnectedDevices.FirstOrDefault(d => d.Id == deviceId);

            if (device == null)
            {
                return;
            }

            OnDeviceDisconnected(device);
        }

        private void DpmControlDPMEventProgress(string bstrFileName, int percentComplete, int percentSingle)
        {
            // Only the per-file percentage is forwarded, with no device, and the file name and
            // overall percentage are dropped.
            OnFileOperationProgress(null, percentSingle, false);
        }

        private void OnDeviceConnected(int deviceId)
        {
            var dpmDevice = GetDpmDevice(deviceId);

            // The device-type name reported by the recorder is the key into
            // SupportedDpmDevices.KnownDevices, both for this check and for GetType and GetName.
            var deviceTypeName = dpmDevice.DeviceCapacilities.DeviceName;

            // The check must stay before the object initializer, because GetType indexes the same
            // dictionary and would throw KeyNotFoundException for an unknown name.
            if (!SupportedDpmDevices.KnownDevices.ContainsKey(deviceTypeName))
            {
                _logger.Info(deviceTypeName + " devices are not supported by Neon.");
                return;
            }

            // SerialNumber is taken from the MAC address, and GetFileListAsync later uses it as a
            // local folder name.
            var device = new Core.Device.Device
            {
                Id = deviceId,
                ProductId = dpmDevice.DeviceCapacilities.ProductId,
                SerialNumber = dpmDevice.MACAddress,
                VendorId = dpmDevice.DeviceCapacilities.ProductId,
                Type = GetType(dpmDevice.DeviceCapacilities.DeviceName),
                Name = GetName(dpmDevice.DeviceCapacilities.DeviceName),
                FirmwareVersion = new FirmwareVersion(dpmDevice.FirmwareVersion),
                PluggedInType = GetPluggedInType(dpmDevice),
                UniqueKey = dpmDevice.GetUniqueKey()
            };
            
            // The base class records the device only here, after the supported-type check has
            // passed.
            base.OnDeviceConnected(device);
        }

        /// <summary>
        /// Reads the whole firmware file into memory and takes the target version from its embedded
        /// tag. Any failure, including a missing tag, an unreadable file or an unparsable version,
        /// is logged and returns null instead of throwing.
        /// </summary>
        public override FirmwareUpdateData GetFirmwareUpdateData(IDevice device, string firmwareFilePath)
        {
            try
            {
                using (var fs = new FileStream(firmwareFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader binaryReader = new BinaryReader(fs))
                    {
                        // The length is cast to int, so the entire file is read in one call.
                        byte[] fwFileContent = binaryReader.ReadBytes((int) fs.Length);

                        // A file without the version tag is rejected through the catch below, so
                        // the caller also receives null in this case.
                        if (!Dpm8000SeriesParser.HasVersionTag(fwFileContent))
                        {
                            throw new ServiceException<ErrorType>(ErrorType.FirmwareHasNoVersionTag);
                        }

                        return new FirmwareUpdateData
                        {
                            Device = device,
                            FirmwareFilePath = firmwareFilePath,
                            TargetVersion = new FirmwareVersion(Dpm8000SeriesParser.GetFirmwareVersion(fwFileContent))
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Invalid firmware version file for device type " + device.Name);
                return null;
            }
        }

        /// <summary>
        /// Copies the firmware file to the root of the device drive. Failures are reported through
        /// OnFirmwareUpdateFailed, so the returned task completes normally even when the update
        /// fails.
        /// </summary>
        public override async Task UpdateFirmwareAsync(FirmwareUpdateData firmwareUpdateData)
        {
            try
            {
                var dpmDevice = GetDpmDevice(firmwareUpdateData.Device.Id);
                var targetFileName = Path.GetFileName(firmwareUpdateData.FirmwareFilePath ?? throw new InvalidOperationException("firmware file path is null"));
                // The target keeps only the source file name, so the device drive receives the
                // file under the same name in its root.
                var targetFilePath = Path.Combine(dpmDevice.DriveLetter, targetFileName);

                // The source size is the only thing compared with an existing target file, so a
                // same-size file already on the drive counts as already delivered.
                var sourceFileSize = new FileInfo(firmwareUpdateData.FirmwareFilePath).Length;

                // target file exists, but has different size. 
                if (File.Exists(targetFilePath) && new FileInfo(targetFilePath).Length != sourceFileSize)
                {
                    File.Delete(targetFilePath);
                }

                // target file does not exist or old file was deleted
                if (!File.Exists(targetFilePath))
                {
                    // Progress is reported as 0 before the copy and 100 after it. Per-file
                    // progress events in between go through DpmControlDPMEventProgress.
                    OnFirmwareUpdateProgress(firmwareUpdateData.Device, 0, true);

                    var errorMessage = "Copy file '" + firmwareUpdateData.FirmwareFilePath + "' to device failed.";
                    // The device copy call takes only the file name as target. The full target
                    // path is used only for the existence and size checks above.
                    var copyResult = await CopyFileAsync(() => dpmDevice.FileOperation.BeginCopyFileToDevice(firmwareUpdateData.FirmwareFilePath, targetFileName), errorMessage);
                    if (!copyResult.IsSuccessful)
                    {
                        // A failed copy is turned into an exception so that the catch below
                        // reports it through OnFirmwareUpdateFailed with the copy error text.
                        throw new InvalidOperationException(copyResult.ErrorText);
                    }

                    OnFirmwareUpdateProgress(firmwareUpdateData.Device, 100, true);
                }

                // Reached both after a copy and when a same-size file was already present, so
                // completion does not mean a copy happened.
                OnFirmwareUpdateCompleted(firmwareUpdateData);
            }
            catch (Exception ex)
            {
                OnFirmwareUpdateFailed(firmwareUpdateData, ex.Message);
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for unknown names, so callers must check
        /// ContainsKey first, as OnDeviceConnected does.
        /// </summary>
        private static Guid GetType(string deviceTypeName)
        {
            return SupportedDpmDevices.KnownDevices[deviceTypeName];
        }

        private static string GetName(string deviceTypeName)
        {
            // Maps through the type Guid, so the display name comes from the resource mapping and
            // not from the recorder's own name.
            return DeviceTypeResourceMapping.GetDeviceTypeName(GetType(deviceTypeName));
        }

        public override void Dispose()
        {
            // Dispose only deinitializes, so the adapter can be initialized again afterwards.
            Deinitialize();
        }
        
        /// <summary>
        /// Uses the SpeechMike control to list devices already attached before the DPM control
        /// starts, and keeps the unique keys of supported types only. The control is released again
        /// right after the scan.
        /// </summary>
        private HashSet<string> GetDevicesConnectedOnStartup()
        {
            var uniqueKeys = new HashSet<string>();

            try
            {
                _logger.Debug("Creating Speech Mike COM instance ...");

                SpeechMikeControl speechMikeControl = new SpeechMikeControlClass();
                _logger.Debug("Completed");

                _logger.Debug("Initialize Speech Mike COM instance ...");
                speechMikeControl.Initialize(false);

                // The HashSet constructor enumerates the whole query before assigning, so an
                // exception partway through leaves uniqueKeys empty. Devices that share a unique
                // key collapse into one entry.
                uniqueKeys = new HashSet<string>(Enumerable
                    .Range(0, speechMikeControl.NumberOfDevices[1])
                    .Where(i => SupportedDpmDevices.KnownDevices.ContainsKey(((ISpmDeviceInfo)speechMikeControl.DeviceInfo[i]).DeviceTypeName))
                    .Select(i => ((ISpmDeviceInfo)speechMikeControl.DeviceInfo[i]).GetUniqueKey()));

                speechMikeControl.Deinitialize();
                speechMikeControl = null;

                _logger.Debug("Completed");
            }
            catch (Exception ex)
            {
                // On any failure the method still returns a set: an empty one if the scan failed,
                // or the full one if only Deinitialize failed. In both cases devices are treated
                // as plugged in at runtime.
                _logger.Debug("Count not load connected devices {0}", ex.Message);
            }

            return uniqueKeys;
        }

        /// <summary>
        /// Compares the device's unique key with the startup scan. For example, if key K was found
        /// at startup, the first connect of K returns OnStartup, and a reconnect after unplugging
        /// returns OnRuntime.
        /// </summary>
        private DevicePluggedInType GetPluggedInType(IDPMDevice device)
        {
            var uniqueKey = device.GetUniqueKey();

            var pluggedInType = _devicesConnectedOnStartup.Contains(uniqueKey) ?
                DevicePluggedInType.OnStartup :
                DevicePluggedInType.OnRuntime;

            if (pluggedInType == DevicePluggedInType.OnStartup)
            {
                // Removing the key makes only the first connection after startup count as
                // OnStartup; a later replug of the same device is OnRuntime.
                _devicesConnectedOnStartup.Remove(uniqueKey);
            }

            return pluggedInType;
        }

        /// <summary>
        /// Reads from the device's current settings, not from a pending settings object, so values
        /// written since StartUpdateDeviceConfiguration are not visible here.
        /// </summary>
        public override IReadOnlyList<DeviceConfigurationValue> ReadDeviceConfigurationValues(IDevice device, IEnumerable<IConfigurationEntry> configurationEntries)
        {
            var dpmDevice = GetDpmDevice(device);
            var deviceSettings = dpmDevice.DeviceSettings;

            // ToList forces every read now, so an entry of the wrong type throws during this call
            // and not when the result is later enumerated.
            return configurationEntries.Select(entry =>
                {
                    var currentValue = ReadValueFromDevice(entry, deviceSettings);
                    return new DeviceConfigurationValue(entry.Id, currentValue);
                })
                .ToList();
        }

        private string ReadValueFromDevice(IConfigurationEntry entry, IDPMDeviceSettings deviceSettings)
        {
            // The configuration entry itself knows how to read and write its value on the settings
            // object. This adapter only supplies the settings.
            var entryReaderWriter = entry as IPhilipsDpmDeviceReaderWriter ?? throw new InvalidOperationException("expected entry to be a IPhilipsDpmDeviceReaderWriter");
            return entryReaderWriter.ReadFromDevice(deviceSettings);
        }

        public override void StartUpdateDeviceConfiguration(IDevice device)
        {
            // TryAdd keeps an already stored settings object, so calling this twice without a
            // Finish in between does not replace pending writes.
            _deviceSettings.TryAdd(device.Id, _dpmControl.DPMDevice[(int)device.Id].DeviceSettings);
        }

        /// <summary>
        /// Requires a prior StartUpdateDeviceConfiguration for the device, or the pending-settings
        /// lookup throws KeyNotFoundException. The value is written to the pending object only when
        /// it differs from the current one.
        /// </summary>
        public override UpdateDeviceConfigurationValueResult UpdateDeviceConfigurationValue(IDevice device, IConfigurationEntry configuration, string targetValue)
        {
            var deviceSettings = GetPendingDeviceSettings(device);

            var entryReaderWriter = configuration as IPhilipsDpmDeviceReaderWriter ?? throw new InvalidOperationException("expected entry to be a IPhilipsDpmDeviceReaderWriter");
            var currentValue = entryReaderWriter.ReadFromDevice(deviceSettings);

            var hasValueChanged = HasValueChanged(targetValue, currentValue);

            if (hasValueChanged)
            {
                entryReaderWriter.WriteToDevice(deviceSettings, targetValue);
            }

            var changedType = hasValueChanged
                ? ChangeTypeEnum.ValueChangedOnDevice
                : ChangeTypeEnum.ValueIsSameAsOnDevice;

            // The result carries the value read before any write, so callers see the old value
            // whether or not the new one was written.
            return new UpdateDeviceConfigurationValueResult(currentValue, changedType);

            // String-typed entries compare case-sensitively. All other types ignore case, so a
            // target of "TRUE" against a stored "True" counts as unchanged and is not written.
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
        /// A true doUpdate assigns the pending settings back to the device. A false one discards
        /// them. Without a prior Start, a true doUpdate throws KeyNotFoundException from the
        /// dictionary indexer.
        /// </summary>
        public override void FinishUpdateDeviceConfiguration(IDevice device, bool doUpdate)
        {
            if (doUpdate)
            {
                var dpmDevice = GetDpmDevice(device);
                dpmDevice.DeviceSettings = _deviceSettings[device.Id];
            }

            // Runs in both cases, so the next Start gets a fresh settings object from the device.
            _deviceSettings.TryRemove(device.Id, out _);
        }

        public override void SyncComputerTime(IDevice device)
        {
            var dpmDevice = GetDpmDevice(device);
            dpmDevice.SynchronizeDateTime();
        }

        public override async Task FormatCardAsync(IDevice device)
        {
            var dpmDevice = GetDpmDevice(device);

            dpmDevice.FormatCard();

            // The task completes only after a fixed five-second wait following the format call. It
            // does not wait for any device event.
            await Task.Delay(TimeSpan.FromSeconds(5));
        }

        public override void ResetToFactoryDefault(IDevice device)
        {
            var dpmDevice = GetDpmDevice(device);

            dpmDevice.ResetToFactoryDefaults();
        }

        /// <summary>
        /// The image path is taken relative to the application base directory. A null path becomes
        /// that directory itself, which fails File.Exists and returns false. The image is copied
        /// only when its SHA-1 hash differs from the device's and no file of that name is on the
        /// drive yet.
        /// </summary>
        public override async Task<bool> UpdateWelcomeScreenAsync(IDevice device, string welcomeImageFilePath)
        {
            try
            {
                // Path.Combine returns the second argument unchanged when it is already rooted, so
                // absolute paths are also accepted.
                welcomeImageFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, welcomeImageFilePath ?? "");

                if (!File.Exists(welcomeImageFilePath))
                {
                    _logger.Warning("Welcome screen could not be updated. The file does not exist (Path: '" + welcomeImageFilePath + "').");
                    return false;
                }

                var dpmDevice = GetDpmDevice(device.Id);
                var targetFileName = Path.GetFileName(welcomeImageFilePath);
                var targetFilePath = Path.Combine(dpmDevice.DriveLetter, targetFileName);

                byte[] fileHash;
                using (var stream = File.OpenRead(welcomeImageFilePath))
                {
                    using SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
                    fileHash = sha.ComputeHash(stream);
                }

                // A null hash from the device makes SequenceEqual throw ArgumentNullException,
                // which the catch logs before returning false.
                byte[] deviceHash = (byte[])dpmDevice.WelcomeScreenHash;

                // When the hashes match, or the file already exists on the drive, nothing is
                // copied and the method falls through to return false.
                if (!fileHash.SequenceEqual(deviceHash) && !File.Exists(targetFilePath))
                {
                    var errorMessage = "Copy file '" + welcomeImageFilePath + "' to device failed.";
                    var copyResult = await CopyFileAsync(() => dpmDevice.FileOperation.BeginCopyFileToDevice(welcomeImageFilePath, targetFileName), errorMessage);

                    return copyResult.IsSuccessful;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Update welcome screen failed.");
            }

            return false;
        }

        /// <summary>
        /// Builds one workflow per keyword number, from 1 to the configured count, using the
        /// device's current settings. Each keyword number maps to the first index of
        /// KeywordContentString as number minus one, and each slot maps to the second index.
        /// </summary>
        public override DeviceConfigurationWorkflow[] ReadWorkflows(IDevice device)
        {
            var workflows = new List<DeviceConfigurationWorkflow>();
            // A device type without a mapping cannot be validated against workflow limits, so the
            // call fails before any settings are read.
            var deviceType = DeviceTypeEnumHelpers.MapFromGuidDeviceType(device.Type) ?? throw new InvalidOperationException("workflow not supported for this device type");

            var deviceSettings = GetDpmDevice(device).DeviceSettings;

            for (var i = 1; i <= _workflowValidationSettings.GetKeywordsCount(deviceType); i++)
            {
                var workflow = new DeviceConfigurationWorkflow
                {
                    KeywordNumber = i,
                };

                var items = new List<DeviceConfigurationWorkflowItem>();
                var orderCount = 0;

                for (var j = 0; j < _workflowValidationSettings.GetMaximumItemsCount(deviceType, workflow.KeywordType); j++)
                {
                    var keywordNumberIndex = workflow.KeywordNumber - 1;
                    var keyWord = deviceSettings.KeywordContentString[keywordNumberIndex, j];

                    // Blank slots are skipped, and orderCount only advances on added items. For
                    // example, slots "A", "", "B" give items A at order 0 and B at order 1.
                    if (!string.IsNullOrWhiteSpace(keyWord))
                    {
                        items.Add(new DeviceConfigurationWorkflowItem(keyWord, orderCount++, null, null, null, null, null));
                    }
                }

                workflow.Items = items.ToArray();
                workflows.Add(workflow);
            }

            return workflows.ToArray();
        }

        /// <summary>
        /// Writes into the pending settings, so StartUpdateDeviceConfiguration must run first and
        /// FinishUpdateDeviceConfiguration must apply the changes. Each workflow fills exactly the
        /// maximum number of slots for its type.
        /// </summary>
        public override UpdateWorkflowsResult[] WriteWorkflows(IDevice device, IEnumerable<DeviceConfigurationWorkflow> workflows)
        {
            var workflowsArray = workflows.ToArray();
            var result = new List<UpdateWorkflowsResult>();
            var deviceSettings = GetPendingDeviceSettings(device);

            var deviceType = DeviceTypeEnumHelpers.MapFromGuidDeviceType(device.Type) ?? throw new InvalidOperationException("workflow not supported for this device type");
            
            foreach (var deviceConfigurationWorkflow in workflowsArray)
            {
                // Null items are dropped and the rest are sorted by Order. For example, with a
                // maximum of three slots, items B at order 2 and A at order 0 become A, B and an
                // empty string, so unused slots are cleared and items beyond the maximum are
                // ignored.
                var keywords = deviceConfigurationWorkflow.Items
                    .NotNull()
                    .OrderBy(x => x.Order)
                    .Select(x => x.Keyword)
                    .ToArray();

                for (var i = 0; i < _workflowValidationSettings.GetMaximumItemsCount(deviceType, deviceConfigurationWorkflow.KeywordType); i++)
                {
                    var keyword = keywords.Length > i ? keywords[i] : string.Empty;
                    var keywordNumberIndex = deviceConfigurationWorkflow.KeywordNumber - 1;
                    var oldKeyWord = deviceSettings.KeywordContentString[keywordNumberIndex, i];

                    var validationResult = ValidateKeyword(keyword, deviceSettings); 
                    // A slot is written only if it changed and passed validation. A rejected
                    // keyword leaves the old value in place, and its exception is returned in the
                    // result.
                    if (keyword != oldKeyWord && validationResult == null)
                    {
                        deviceSettings.KeywordContentString[keywordNumberIndex, i] = keyword;
                    }

                    // A result is added for every slot, including unchanged and rejected ones, so
                    // callers get one entry per slot per workflow.
                    result.Add(new UpdateWorkflowsResult
                    {
                        Index = i,
                        KeywordNumber = deviceConfigurationWorkflow.KeywordNumber,
                        NewValue = keyword,
                        OldValue = oldKeyWord,
                        Exception = validationResult
                    });
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns an error, rather than throwing, when the device firmware compares lower than
        /// version 2.03 and the keyword contains a dot. For example, "A.B" is rejected on such
        /// firmware and accepted from 2.03 on. An empty keyword always passes.
        /// </summary>
        private static Exception ValidateKeyword(string keyword, IDPMDeviceSettings deviceSettings)
        {
            var firmwareVersion = new FirmwareVersion(deviceSettings.FirmwareVersion);
            var severalFunctionsFirmwareVersion = new FirmwareVersion("2.03");

            var hasFirmwareIssue = firmwareVersion < severalFunctionsFirmwareVersion;

            var forbiddenCharacter = '.';

            if (hasFirmwareIssue && keyword.Contains(forbiddenCharacter))
            {
                return new ServiceException<ErrorType>(ErrorType.KeywordContainsUnsupportedCharactersInLegacyFirmwareVersion, keyword, forbiddenCharacter, deviceSettings.FirmwareVersion);
            }

            return null;
        }

        /// <summary>
        /// Lists files through the got-files event, creates a local folder named after the device
        /// serial number under the application base directory, and maps every file that has a
        /// recording timestamp to a PhilipsAudioFile with a path in that folder.
        /// </summary>
        public override async Task<AudioFile[]> GetFileListAsync(IDevice device)
        {
            var dpmDevice = GetDpmDevice(device);

            var tcs = new TaskCompletionSource<IDPMDeviceFileInfo[]>();

            // Handlers are added on each call and removed on the first event, and they react to any
            // operation id, so an event from another operation can complete this task.
            _dpmControl.DPMEventGotFiles += OnDpmControlOnDPMEventGotFiles;
            _dpmControl.DPMEventOperationFailed += OnDpmControlOnDPMEventOperationFailed;

            var operationId = dpmDevice.FileOperation.BeginGetFileInfoFromDevice();
            // A failed operation surfaces here as an exception from the awaited task, so the
            // folder is not created in that case.
            var fileOnDevice = await tcs.Task;

            var dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, device.SerialNumber);
            CreateDirectoryIfNotExists(dirPath);

            return fileOnDevice.Where(fileInfo => !IgnoreFileOnDevice(fileInfo)).Select(fileInfo => ToAudioFile(fileInfo, dirPath, device)).ToArray();

            void OnDpmControlOnDPMEventGotFiles(ulong operationId, IDPMDeviceFileInfo[] fileOnDevice)
            {
                // Both handlers are removed before completing, so a later event does not reach
                // this task.
                _dpmControl.DPMEventGotFiles -= OnDpmControlOnDPMEventGotFiles;
                _dpmControl.DPMEventOperationFailed -= OnDpmControlOnDPMEventOperationFailed;
                tcs.SetResult(fileOnDevice);
            }

            void OnDpmControlOnDPMEventOperationFailed(ulong operationId, uint errorCode, ref string errorMessage)
            {
                _dpmControl.DPMEventGotFiles -= OnDpmControlOnDPMEventGotFiles;
                _dpmControl.DPMEventOperationFailed -= OnDpmControlOnDPMEventOperationFailed;
                tcs.SetException(new Exception($"Operation {operationId} failed with error code {errorCode}. {errorMessage}"));
            }

            // Combining date and time always adds a space, so an empty check would never be true.
            // For example, empty or NUL-only date and time fields give " ", which
            // IsNullOrWhiteSpace treats as empty, and the file is skipped.
            bool IgnoreFileOnDevice(IDPMDeviceFileInfo dpmDeviceFileInfo)
            {
                var fileInfo = dpmDeviceFileInfo.FileInfo;
                var recordingTimestampEmpty = string.IsNullOrWhiteSpace(GetDateAndTimeCombinedAsString(fileInfo.RecordingStartDate, fileInfo.RecordingStartTime));

                if (recordingTimestampEmpty)
                {
                    _logger.Warning($"file '{dpmDeviceFileInfo.FileName}', jobnr {fileInfo?.JobNumber}, was skipped because the recording timestamp is empty.");
                }

                return recordingTimestampEmpty;
            }
        }

        /// <summary>
        /// Only PhilipsAudioFile instances are accepted, and any other AudioFile throws
        /// InvalidCastException. The copy call takes parallel arrays of names, sizes and
        /// destinations, here with one element each.
        /// </summary>
        public override async Task<FileOperationResult> CopyFileAsync(AudioFile file, string destinationPath, IDevice device)
        {
            var audioFile = (PhilipsAudioFile)file;

            var errorMessage = "Copy file '" + audioFile.FilePath + "' to '" + destinationPath + "' failed.";
            return await CopyFileAsync(() => GetDpmDevice(device.Id).FileOperation.BeginCopyFileFromDeviceEx(new[] { audioFile.FileInfo.FileName }, new ulong[] { audioFile.FileSize }, new[] { destinationPath }), errorMessage);
        }

        /// <summary>
        /// Handlers are attached before the operation starts, so a completion raised immediately is
        /// not missed. The continuation turns a failure into FileOperationResult.Error, so the
        /// returned task completes with a result and does not throw for a failed copy.
        /// </summary>
        private Task<FileOperationResult> CopyFileAsync(Action copyFileOperation, string errorMessage)
        {
            var tcs = new TaskCompletionSource<bool>();

            _dpmControl.DPMEventOperationCompleted += OnDeviceOperationSuccess;
            _dpmControl.DPMEventCopyOperationFailed += OnCopyOperationFailed;

            copyFileOperation();

            return tcs.Task.ContinueWith(t => t.IsFaulted ? FileOperationResult.Error(t.Exception, errorMessage) : FileOperationResult.Successful());

            void OnDeviceOperationSuccess(ulong operationId)
            {
                _dpmControl.DPMEventOperationCompleted -= OnDeviceOperationSuccess;
                _dpmControl.DPMEventCopyOperationFailed -= OnCopyOperationFailed;
                tcs.SetResult(true);
            }

            void OnCopyOperationFailed(ulong operationId, uint errorCode, ref string errorMsg, ref string file)
            {
                _dpmControl.DPMEventOperationCompleted -= OnDeviceOperationSuccess;
                _dpmControl.DPMEventCopyOperationFailed -= OnCopyOperationFailed;
                tcs.SetException(new Exception($"Copy operation failed with error code ${errorCode}. Error message: {errorMsg}, File: {file}"));
            }
        }

        /// <summary>
        /// Unlike CopyFileAsync, a failure here faults the task, so awaiting it throws instead of
        /// returning an error result. Failures arrive through the copy-failed event, with a message
        /// that keeps only the error code.
        /// </summary>
        public override async Task<FileOperationResult> DeleteFileAsync(AudioFile audioFile, IDevice device)
        {
            var tcs = new TaskCompletionSource<FileOperationResult>();

            _dpmControl.DPMEventOperationCompleted += OnDpmControlOnDPMEventOperationCompleted;
            _dpmControl.DPMEventCopyOperationFailed += OnDpmControlOnDPMEventCopyOperationFailed;

            GetDpmDevice(device.Id).FileOperation.BeginDeleteFileFromDevice(audioFile.FileInfo.FileName);

            return await tcs.Task;

            void OnDpmControlOnDPMEventOperationCompleted(ulong operationId)
            {
                _dpmControl.DPMEventOperationCompleted -= OnDpmControlOnDPMEventOperationCompleted;
                _dpmControl.DPMEventCopyOperationFailed -= OnDpmControlOnDPMEventCopyOperationFailed;
                tcs.SetResult(FileOperationResult.Successful());
            }

            void OnDpmControlOnDPMEventCopyOperationFailed(ulong operationId, uint errorCode, ref string errorMessage, ref string file)
            {
                _dpmControl.DPMEventOperationCompleted -= OnDpmControlOnDPMEventOperationCompleted;
                _dpmControl.DPMEventCopyOperationFailed -= OnDpmControlOnDPMEventCopyOperationFailed;
                tcs.SetException(new Exception($"Delete operation failed with error code ${errorCode}."));
            }
        }

        /// <summary>
        /// The job type is the second entry of the keyword content list, or null when there are
        /// fewer than two. The author string is passed through TrimPhilipsString, and the local
        /// path is the folder plus the device file name.
        /// </summary>
        private PhilipsAudioFile ToAudioFile(IDPMDeviceFileInfo dpmDeviceFileInfo, string dirPath, IDevice device)
        {
            var filePath = Path.Combine(dirPath, dpmDeviceFileInfo.FileName);

            var fileInfo = dpmDeviceFileInfo.FileInfo;
            var jobType = fileInfo.GetKeywordContentList().Skip(1).FirstOrDefault();

            return new PhilipsAudioFile(filePath)
            {
                FileInfo = new Web.Contracts.Models.AudioFileInfoModel
                {
                    FileName = dpmDeviceFileInfo.FileName,
                    Author = fileInfo.Author.TrimPhilipsString(),
                    JobType = jobType,
                    JobNumber = fileInfo.JobNumber,
                    SerialNumber = device.SerialNumber,
                    Username = Environment.UserName,
                    Workstation = Environment.MachineName,
                    CreationDate = ParseDate(GetDateAndTimeCombinedAsString(fileInfo.RecordingStartDate, fileInfo.RecordingStartTime)),
                    LastWriteDate = ParseDate(GetDateAndTimeCombinedAsString(fileInfo.LastModifiedDate, fileInfo.LastModifiedTime))
                },
                IsJobFinished = fileInfo.EOL,
                DictationLength = TimeSpan.FromMilliseconds(fileInfo.DictationLength),
                FileSize = dpmDeviceFileInfo.FileSize
            };

            DateTime ParseDate(string date)
            {
                // The combined string must match two-digit year, month and day, a space, then
                // hours, minutes and seconds, or ParseExact throws FormatException. Last-modified
                // fields are not filtered beforehand, so empty ones throw here.
                return DateTime.ParseExact(date, "yyMMdd HHmmss", CultureInfo.CurrentCulture);
            }
        }

        private static void CreateDirectoryIfNotExists(string path)
        {
            // Directory.CreateDirectory does nothing when the folder already exists, so no
            // separate existence check is needed.
            Directory.CreateDirectory(path);
        }

        private static string GetDateAndTimeCombinedAsString(string date, string time)
        {
            // NUL characters are removed from the combined string, so fixed-length fields padded
            // with NUL parse as plain digits.
            return (date + " " + time).Replace(char.MinValue.ToString(), "");
        }

        private IDPMDevice GetDpmDevice(IDevice device) => GetDpmDevice(device.Id);

        /// <summary>
        /// Throws KeyNotFoundException when StartUpdateDeviceConfiguration has not run for the
        /// device.
        /// </summary>
        private IDPMDeviceSettings GetPendingDeviceSettings(IDevice device) => _deviceSettings[device.Id];
        /// <summary>
        /// The long id is cast to int because the control indexes devices by int, matching the int
        /// ids its events report.
        /// </summary>
        private IDPMDevice GetDpmDevice(long deviceId) => _dpmControl.DPMDevice[(int)deviceId];
    }
}
