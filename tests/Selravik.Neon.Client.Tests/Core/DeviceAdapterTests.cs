/*
 * Tests the three device adapters against simulated SDKs that keep their connected devices in
 * static state. Each test connects a device before starting its adapter, so the device is reported
 * as present at startup. It then connects and disconnects a second device at runtime and checks
 * the events that Start recorded. Shared helpers then run file listing, copy and delete, a boolean
 * setting round trip and a workflow write and read through the adapter interface. Each connect and
 * each adapter start adds an undo action to _cleanup, and Dispose runs these last-first, so an
 * adapter is deinitialized before its startup device is disconnected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using interop.OlyAudCom;
using PIA.DpmCtrlLib;
using PIA.SpMikeCtrl;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Hardware.Olympus.Providers;
using Selravik.Neon.Client.Hardware.Philips.Providers;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Devices;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Devices;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Xunit;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;
using KeywordType = Selravik.Neon.DeviceConfiguration.Shared.Model.KeywordType;

namespace Selravik.Neon.Client.Tests.Core
{
    /// <summary>
    /// Each adapter over its simulated SDK. The simulated SDKs keep their devices in static lists,
    /// so these tests share one collection (run one after another) and clean up after themselves.
    /// </summary>
    [Collection("SimulatedDevices")]
    public class DeviceAdapterTests : IDisposable
    {
        /// <summary>
        /// Undo actions in the order they were acquired; Dispose runs them in reverse.
        /// </summary>
        private readonly List<Action> _cleanup = new List<Action>();
        /// <summary>
        /// Filled by the handlers that Start attaches. xUnit builds a new instance for each test,
        /// so these lists only hold the current test's events, and Single() calls on them work.
        /// </summary>
        private readonly List<DeviceEventArgs> _connected = new List<DeviceEventArgs>();
        private readonly List<DeviceEventArgs> _disconnected = new List<DeviceEventArgs>();
        /// <summary>
        /// A fresh folder for each test instance, used for simulated drives and copy targets.
        /// </summary>
        private readonly string _temp = TestPaths.NewTempDirectory();
        /// <summary>
        /// Bytes placed in the single device file; the copied file must match them byte for byte.
        /// </summary>
        private readonly byte[] _audio = Encoding.ASCII.GetBytes("dictation");

        public void Dispose()
        {
            // Enumerable.Reverse yields a reversed sequence; List<T>.Reverse() would reverse in
            // place and return nothing.
            foreach (var action in Enumerable.Reverse(_cleanup)) action();
        }

        /// <summary>
        /// Handlers are attached before Initialize so that devices found during Initialize are also
        /// recorded. Deinitialize is registered only after Initialize returns.
        /// </summary>
        private T Start<T>(T adapter) where T : DeviceAdapterBase
        {
            adapter.DeviceConnected += (_, e) => _connected.Add(e);
            adapter.DeviceDisconnected += (_, e) => _disconnected.Add(e);
            adapter.Initialize();
            _cleanup.Add(adapter.Deinitialize);
            return adapter;
        }

        /// <summary>
        /// Single throws if the serial number was reported zero times or more than once, so this
        /// also asserts exactly one connect event.
        /// </summary>
        private IDevice Connected(string serialNumber) => _connected.Single(e => e.Device.SerialNumber == serialNumber).Device;

        private static FileAccessService FileAccess => new FileAccessService(new FileService());

        /// <summary>
        /// Flattens all sections of the device type and keeps only entries that implement the given
        /// reader/writer interface, which limits the check to entries the adapter under test
        /// handles.
        /// </summary>
        private static IConfigurationEntry[] Entries<TReaderWriter>(DeviceType deviceType)
            => deviceType.Sections.SelectMany(s => s.ConfigurationEntries).Where(e => e is TReaderWriter).ToArray();

        /// <summary>Flips the first boolean entry through Start/Update/Finish and reads it back.</summary>
        private static void AssertSettingIsWritten(IDeviceAdapter adapter, IDevice device, IConfigurationEntry[] entries)
        {
            var values = adapter.ReadDeviceConfigurationValues(device, entries);
            Assert.Equal(entries.Length, values.Count);
            // First throws if the set has no boolean entry.
            var entry = entries.First(e => e.ValueType == typeof(bool));
            var before = values.Single(v => v.ConfigurationEntryId == entry.Id).Value;
            // Inverts the current value: for example, "True" becomes "False". bool.Parse ignores
            // case, so the device may report either casing.
            var target = (!bool.Parse(before)).ToString();

            adapter.StartUpdateDeviceConfiguration(device);
            var result = adapter.UpdateDeviceConfigurationValue(device, entry, target);
            // Writing the same target again in the same session must report ValueIsSameAsOnDevice,
            // so the first write has to be visible to the adapter before Finish.
            var unchanged = adapter.UpdateDeviceConfigurationValue(device, entry, target);
            adapter.FinishUpdateDeviceConfiguration(device, true);

            Assert.Equal((before, ChangeTypeEnum.ValueChangedOnDevice), (result.OldValueOnDevice, result.ChangeType));
            Assert.Equal(ChangeTypeEnum.ValueIsSameAsOnDevice, unchanged.ChangeType);
            // Compared ignoring case because bool.ToString yields "True"/"False" while the
            // read-back value comes from the device.
            Assert.Equal(target, adapter.ReadDeviceConfigurationValues(device, new[] { entry }).Single().Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each keyword becomes an item whose order is its index in the argument list: "ANNA" gets
        /// 0 and "BEN" gets 1. All other item fields are null.
        /// </summary>
        private static DeviceConfigurationWorkflow Workflow(KeywordType keywordType, params string[] keywords) => new DeviceConfigurationWorkflow
        {
            KeywordType = keywordType,
            Items = keywords.Select((k, i) => new DeviceConfigurationWorkflowItem(k, i, null, null, null, null, null)).ToArray()
        };

        /// <summary>
        /// Expects exactly one file on the device, with the author, job number and finished flag
        /// that each test passes to AddFile. filesOnDevice counts on the simulated device directly
        /// rather than through the adapter.
        /// </summary>
        private async Task AssertFileIsCopiedAndDeleted(IDeviceAdapter adapter, IDevice device, Func<int> filesOnDevice)
        {
            var file = (await adapter.GetFileListAsync(device)).Single();
            Assert.Equal(("AUTHOR1", 3, true), (file.FileInfo.Author, file.FileInfo.JobNumber, file.IsJobFinished));
            Assert.Equal(device.SerialNumber, file.FileInfo.SerialNumber);

            var target = Path.Combine(_temp, "copy.dss");
            // The copy must succeed and produce exactly _audio; only then is the delete checked.
            Assert.True((await adapter.CopyFileAsync(file, target, device)).IsSuccessful);
            Assert.Equal(_audio, File.ReadAllBytes(target));
            Assert.True((await adapter.DeleteFileAsync(file, device)).IsSuccessful);
            Assert.Equal(0, filesOnDevice());
        }

        [Fact]
        public async Task Dpm_adapter_sees_devices_and_handles_files_settings_and_workflows()
        {
            // A folder under _temp serves as this device's drive.
            var present = new DPMDevice("DPM8000", "00-11-22-33-44-01", "2.05", Path.Combine(_temp, "drive1"));
            present.AddFile("a.dss", _audio, "AUTHOR1", 3, true, new DateTime(2024, 1, 31, 9, 30, 0), 2000, "AUTHOR1", "LETTER");
            // Connected before Start, so the adapter finds it during Initialize and marks it
            // OnStartup.
            DPMControl.Connect(present);
            _cleanup.Add(() => DPMControl.Disconnect(present));
            var adapter = Start(new PhilipsDpmDeviceAdapter(FileAccess, new TestLogger(), new WorkflowValidationSettings()));
            var device = Connected("00-11-22-33-44-01");
            Assert.Equal(DevicePluggedInType.OnStartup, device.PluggedInType);

            // The assertion that follows needs the connect event to be raised before Connect
            // returns.
            var later = DPMControl.Connect(new DPMDevice("DPM8200", "00-11-22-33-44-02", "2.05", Path.Combine(_temp, "drive2")));
            Assert.Equal(DevicePluggedInType.OnRuntime, Connected("00-11-22-33-44-02").PluggedInType);
            DPMControl.Disconnect(later);
            // This is the only disconnect in the test, because cleanup disconnects run only after
            // the test body ends.
            Assert.Equal("00-11-22-33-44-02", _disconnected.Single().Device.SerialNumber);
            Assert.DoesNotContain(adapter.ConnectedDevices, d => d.SerialNumber == "00-11-22-33-44-02");

            var file = (await adapter.GetFileListAsync(device)).Single();
            // Job type and creation date are the values given to AddFile.
            Assert.Equal(("LETTER", new DateTime(2024, 1, 31, 9, 30, 0)), (file.FileInfo.JobType, file.FileInfo.CreationDate));
            await AssertFileIsCopiedAndDeleted(adapter, device, () => present.FileNames.Count);

            AssertSettingIsWritten(adapter, device, Entries<IPhilipsDpmDeviceReaderWriter>(new Dpm8000()));

            adapter.StartUpdateDeviceConfiguration(device);
            // Workflow writes also go through a Start/Finish session.
            var results = adapter.WriteWorkflows(device, new[] { Workflow(KeywordType.Author, "ANNA", "BEN") });
            adapter.FinishUpdateDeviceConfiguration(device, true);
            // Results also contain entries with an empty NewValue; only the written keywords are
            // compared, in order.
            Assert.Equal(new[] { "ANNA", "BEN" }, results.Where(r => !string.IsNullOrEmpty(r.NewValue)).Select(r => r.NewValue));
            Assert.Equal(new[] { "ANNA", "BEN" }, adapter.ReadWorkflows(device).Single(w => w.KeywordType == KeywordType.Author).Items.Select(i => i.Keyword));

            // a firmware file that cannot be copied to the device is a failed update, not a completed one
            var (failed, completed) = (new List<DeviceErrorEventArgs>(), 0);
            adapter.FirmwareUpdateFailed += (_, e) => failed.Add(e);
            adapter.FirmwareUpdateCompleted += (_, _) => completed++;
            var firmwareFile = Path.Combine(_temp, "firmware.bin");
            File.WriteAllText(firmwareFile, "firmware");
            // Removing the drive folder makes copying the firmware file to the device fail.
            Directory.Delete(present.DriveLetter, true);
            await adapter.UpdateFirmwareAsync(new FirmwareUpdateData { Device = device, FirmwareFilePath = firmwareFile });
            // Exactly one failure event and no completion event.
            Assert.Equal((1, 0), (failed.Count, completed));
        }

        [Fact]
        public async Task Olympus_adapter_sees_devices_and_handles_files_settings_and_workflows()
        {
            var present = new OADevice { DeviceName = "DS-9000", SerialNumber = "OLY-1", FirmwareVersion = 0x00010203 };
            present.AddFile("a.ds2", _audio, "AUTHOR1", "LETTER", 3);
            OADeviceManager.Connect(present);
            _cleanup.Add(() => OADeviceManager.Disconnect(present));
            var adapter = Start(new OlympusDeviceAdapter(FileAccess, new TestLogger(), new WorkflowValidationSettings()));
            var device = Connected("OLY-1");
            Assert.Equal((DevicePluggedInType.OnStartup, "1.03"), (device.PluggedInType, device.FirmwareVersion.ToString()));

            // This second device is built without a firmware version.
            var later = OADeviceManager.Connect(new OADevice { DeviceName = "DS-9500", SerialNumber = "OLY-2" });
            Assert.Equal(DevicePluggedInType.OnRuntime, Connected("OLY-2").PluggedInType);
            OADeviceManager.Disconnect(later);
            Assert.Equal("OLY-2", _disconnected.Single().Device.SerialNumber);

            await AssertFileIsCopiedAndDeleted(adapter, device, () => present.GetFiles().Count);

            AssertSettingIsWritten(adapter, device, Entries<IOlympusDsDeviceReaderWriter>(new Ds9000()));

            var letter = Workflow(KeywordType.JobType, "LETTER", "REPORT");
            // An optional item on the first job type. The write result shows it in parentheses
            // after the keyword, as asserted below.
            letter.Items[0].OptionalItems = new[] { new DeviceConfigurationWorkflowOptionalItem { OptionalItemName = "URGENT", Order = 0 } };
            adapter.StartUpdateDeviceConfiguration(device);
            var results = adapter.WriteWorkflows(device, new[] { Workflow(KeywordType.Author, "ANNA", "BEN"), letter });
            adapter.FinishUpdateDeviceConfiguration(device, true);

            Assert.Contains(results, r => r.NewValue == "LETTER (URGENT)");
            var workflows = adapter.ReadWorkflows(device);
            Assert.Equal(new[] { "ANNA", "BEN" }, workflows.Single(w => w.KeywordType == KeywordType.Author).Items.Select(i => i.Keyword));
            var jobTypes = workflows.Single(w => w.KeywordType == KeywordType.JobType).Items;
            Assert.Equal(new[] { "LETTER", "REPORT" }, jobTypes.Select(i => i.Keyword));
            // The optional item must also survive the read-back.
            Assert.Equal("URGENT", jobTypes[0].OptionalItems.Single().OptionalItemName);
        }

        [Fact]
        public void SpeechMike_adapter_sees_devices_connect_and_disconnect()
        {
            // Connect returns the object that Disconnect later needs. Major 2 and minor 5 read
            // back as "2.05", with the minor part padded to two digits.
            var present = SpeechMikeControlClass.Connect(new CSpmDeviceInfo { DeviceTypeName = "SMP3700", SerialNumber = "SM-1", FirmwareVersionMajor = 2, FirmwareVersionMinor = 5 });
            _cleanup.Add(() => SpeechMikeControlClass.Disconnect(present));
            var adapter = Start(new PhilipsSmDeviceAdapter(FileAccess, new TestLogger()));
            Assert.Equal((DevicePluggedInType.OnStartup, "2.05"), (Connected("SM-1").PluggedInType, Connected("SM-1").FirmwareVersion.ToString()));

            // Built without firmware fields but with a revision.
            var later = SpeechMikeControlClass.Connect(new CSpmDeviceInfo { DeviceTypeName = "3500", SerialNumber = "SM-2", Revision = spmRevision.REVISION_2 });
            Assert.Equal(DevicePluggedInType.OnRuntime, Connected("SM-2").PluggedInType);
            SpeechMikeControlClass.Disconnect(later);
            Assert.Equal("SM-2", _disconnected.Single().Device.SerialNumber);
            // After the runtime device leaves, only the startup device remains in
            // ConnectedDevices.
            Assert.Equal(new[] { "SM-1" }, adapter.ConnectedDevices.Select(d => d.SerialNumber));
        }
    }
}
