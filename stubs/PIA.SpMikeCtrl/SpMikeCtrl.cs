// Stand-in for the Philips SpeechMike SDK COM interop (PIA.SpMikeCtrl): no USB device is touched.
// Devices are simulated and held in memory: plug one in with SpeechMikeControlClass.Connect(new CSpmDeviceInfo {...}).
// The device list also shows the DPM recorders plugged into the PIA.DpmCtrlLib stand-in, as the real SDK lists them.
// Only the members that 018 calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PIA.DpmCtrlLib;

namespace PIA.SpMikeCtrl
{
    /// <summary>
    /// Simulated SpeechMikes live in one static list shared by every control, guarded by a lock on
    /// that list, and only controls registered by Initialize and not yet removed by Deinitialize
    /// receive connect and disconnect events. Each enumeration call builds fresh entries for the
    /// DPM recorders with instance id 0, so DeviceInfoFromId and UpgradeFirmware find only
    /// SpeechMikes. An upgrade runs on a pool task, reports progress 0, 25, 50 and 75, then writes
    /// the new version into the device entry and reports 100.
    /// </summary>
    public enum spmRevision { REVISION_1 = 1, REVISION_2 = 2 }
    public enum spmFirmwareTransferError { spmFirmwareTransferErrorDeviceNotFound = 1, spmFirmwareTransferErrorWrongDevice = 2 }

    public delegate void SpmEventDeviceConnectedHandler(int deviceId);
    public delegate void SpmEventDeviceDisconnectedHandler(int deviceId);
    public delegate void SpmEventFirmwareUpgradeProgressHandler(int deviceId, int progress);
    public delegate void SpmEventFirmwareTransferErrorHandler(int deviceId, spmFirmwareTransferError error);

    /// <summary>A COM indexed property (read only).</summary>
    public sealed class SpmIndexedProperty<TIndex, TValue>
    {
        private readonly Func<TIndex, TValue> _get;
        public SpmIndexedProperty(Func<TIndex, TValue> get) => _get = get;
        public TValue this[TIndex index] => _get(index);
    }

    public interface ISpmDeviceInfo
    {
        string DeviceTypeName { get; }
        string SerialNumber { get; }
        uint InstanceID { get; }
        int ProductID { get; }
        int VendorID { get; }
        spmRevision Revision { get; }
        ushort FirmwareVersionMajor { get; }
        ushort FirmwareVersionMinor { get; }
    }

    public class CSpmDeviceInfo : ISpmDeviceInfo
    {
        public string DeviceTypeName { get; set; } = "";
        public string SerialNumber { get; set; } = "";
        public uint InstanceID { get; internal set; }
        public int ProductID { get; set; }
        public int VendorID { get; set; }
        public spmRevision Revision { get; set; } = spmRevision.REVISION_1;
        public ushort FirmwareVersionMajor { get; set; }
        public ushort FirmwareVersionMinor { get; set; }
    }

    public interface IFirmwareData
    {
        ushort FirmwareVersionMajor { get; }
        ushort FirmwareVersionMinor { get; }
        ushort FirmwareVersionMajorRevision1SpeechMikePremium { get; }
        ushort FirmwareVersionMinorRevision1SpeechMikePremium { get; }
        ushort FirmwareVersionMajorSpeechMikePremiumAir { get; }
        ushort FirmwareVersionMinorSpeechMikePremiumAir { get; }
    }

    /// <summary>
    /// A simulated firmware file is text: line 1 the common version "major.minor", optional line 2 the
    /// version for SpeechMike Premium revision 1, optional line 3 the one for Premium Air (missing = 0.0).
    /// </summary>
    public class CFirmwareData : IFirmwareData
    {
        private readonly ushort[] _versions = new ushort[6];

        public CFirmwareData(byte[] data)
        {
            var lines = Encoding.UTF8.GetString(data).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0 || lines.Length > 3) throw new ArgumentException("not a firmware file");
            for (var i = 0; i < lines.Length; i++)
            {
                var parts = lines[i].Trim().Split('.');
                if (parts.Length != 2 || !ushort.TryParse(parts[0], out _versions[2 * i]) || !ushort.TryParse(parts[1], out _versions[2 * i + 1]))
                    throw new ArgumentException("not a firmware file");
            }
        }

        public ushort FirmwareVersionMajor => _versions[0];
        public ushort FirmwareVersionMinor => _versions[1];
        public ushort FirmwareVersionMajorRevision1SpeechMikePremium => _versions[2];
        public ushort FirmwareVersionMinorRevision1SpeechMikePremium => _versions[3];
        public ushort FirmwareVersionMajorSpeechMikePremiumAir => _versions[4];
        public ushort FirmwareVersionMinorSpeechMikePremiumAir => _versions[5];
    }

    public interface SpeechMikeControl
    {
        event SpmEventDeviceConnectedHandler SpmEventDeviceConnected;
        event SpmEventDeviceDisconnectedHandler SpmEventDeviceDisconnected;
        event SpmEventFirmwareUpgradeProgressHandler SpmEventFirmwareUpgradeProgress;
        event SpmEventFirmwareTransferErrorHandler SpmEventFirmwareTransferError;

        /// <summary>notifyConnectedDevices: raise SpmEventDeviceConnected for the devices already plugged in.</summary>
        void Initialize(bool notifyConnectedDevices);
        void Deinitialize();
        /// <summary>Number of devices plugged in; the index is not used by the stand-in.</summary>
        SpmIndexedProperty<int, int> NumberOfDevices { get; }
        /// <summary>Device at a position 0..NumberOfDevices-1 (an ISpmDeviceInfo).</summary>
        SpmIndexedProperty<int, object> DeviceInfo { get; }
        SpmIndexedProperty<int, CSpmDeviceInfo> DeviceInfoFromId { get; }
        IFirmwareData CreateFirmwareData(byte[] data);
        /// <summary>Runs in the background and reports through SpmEventFirmwareUpgradeProgress (100 = done) or SpmEventFirmwareTransferError.</summary>
        void UpgradeFirmware(int deviceId, CFirmwareData firmwareData);
    }

    public class SpeechMikeControlClass : SpeechMikeControl
    {
        private static readonly List<CSpmDeviceInfo> s_devices = new List<CSpmDeviceInfo>();
        private static readonly List<SpeechMikeControlClass> s_controls = new List<SpeechMikeControlClass>();
        private static uint s_nextId = 1;

        public event SpmEventDeviceConnectedHandler? SpmEventDeviceConnected;
        public event SpmEventDeviceDisconnectedHandler? SpmEventDeviceDisconnected;
        public event SpmEventFirmwareUpgradeProgressHandler? SpmEventFirmwareUpgradeProgress;
        public event SpmEventFirmwareTransferErrorHandler? SpmEventFirmwareTransferError;

        /// <summary>Plugs a simulated SpeechMike in: it gets an instance id and every initialized control raises SpmEventDeviceConnected.</summary>
        public static CSpmDeviceInfo Connect(CSpmDeviceInfo device)
        {
            lock (s_devices) { device.InstanceID = s_nextId++; s_devices.Add(device); }
            foreach (var control in Controls()) control.SpmEventDeviceConnected?.Invoke((int)device.InstanceID);
            return device;
        }

        public static void Disconnect(CSpmDeviceInfo device)
        {
            lock (s_devices) s_devices.Remove(device);
            foreach (var control in Controls()) control.SpmEventDeviceDisconnected?.Invoke((int)device.InstanceID);
        }

        private static SpeechMikeControlClass[] Controls() { lock (s_devices) return s_controls.ToArray(); }

        /// <summary>SpeechMikes, then the DPM recorders (type name = device name, serial number = MAC address).</summary>
        private static List<CSpmDeviceInfo> AllDevices()
        {
            lock (s_devices)
                return s_devices.Concat(DPMControl.ConnectedDevices.Select(d => new CSpmDeviceInfo
                    { DeviceTypeName = d.DeviceCapacilities.DeviceName, SerialNumber = d.MACAddress, ProductID = d.DeviceCapacilities.ProductId })).ToList();
        }

        public void Initialize(bool notifyConnectedDevices)
        {
            CSpmDeviceInfo[] present;
            lock (s_devices) { s_controls.Add(this); present = s_devices.ToArray(); }
            if (notifyConnectedDevices)
                foreach (var device in present) SpmEventDeviceConnected?.Invoke((int)device.InstanceID);
        }

        public void Deinitialize() { lock (s_devices) s_controls.Remove(this); }

        public SpmIndexedProperty<int, int> NumberOfDevices => new SpmIndexedProperty<int, int>(_ => AllDevices().Count);
        public SpmIndexedProperty<int, object> DeviceInfo => new SpmIndexedProperty<int, object>(i => AllDevices()[i]);
        public SpmIndexedProperty<int, CSpmDeviceInfo> DeviceInfoFromId => new SpmIndexedProperty<int, CSpmDeviceInfo>(Find);

        private static CSpmDeviceInfo Find(int id)
        {
            lock (s_devices) return s_devices.FirstOrDefault(d => d.InstanceID == id) ?? throw new ArgumentException("no device with id " + id);
        }

        public IFirmwareData CreateFirmwareData(byte[] data) => new CFirmwareData(data);

        /// <summary>The device then reports the version for its revision (revision 2: the Premium Air line), else the common one.</summary>
        public void UpgradeFirmware(int deviceId, CFirmwareData firmwareData) => Task.Run(() =>
        {
            CSpmDeviceInfo? device;
            lock (s_devices) device = s_devices.FirstOrDefault(d => d.InstanceID == deviceId);
            if (device == null) { SpmEventFirmwareTransferError?.Invoke(deviceId, spmFirmwareTransferError.spmFirmwareTransferErrorDeviceNotFound); return; }
            for (var progress = 0; progress < 100; progress += 25) SpmEventFirmwareUpgradeProgress?.Invoke(deviceId, progress);
            var own = device.Revision == spmRevision.REVISION_1
                ? (firmwareData.FirmwareVersionMajorRevision1SpeechMikePremium, firmwareData.FirmwareVersionMinorRevision1SpeechMikePremium)
                : (firmwareData.FirmwareVersionMajorSpeechMikePremiumAir, firmwareData.FirmwareVersionMinorSpeechMikePremiumAir);
            (device.FirmwareVersionMajor, device.FirmwareVersionMinor) = own != (0, 0) ? own : (firmwareData.FirmwareVersionMajor, firmwareData.FirmwareVersionMinor);
            SpmEventFirmwareUpgradeProgress?.Invoke(deviceId, 100);
        });
    }
}
