// Stand-in for the Philips DPM SDK COM interop (PIA.DpmCtrlLib): no USB device is touched.
// Devices are simulated and held in memory: plug one in with DPMControl.Connect(new DPMDevice(...)), give it
// audio files with DPMDevice.AddFile(...); its "drive" is a local folder. Only the members that 018 and 019 call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace PIA.DpmCtrlLib
{
    /// <summary>
    /// Simulates recorders that the program reaches only through the interfaces and DPMControl,
    /// keeping all devices and initialized controls in static lists shared by every DPMControl and
    /// guarded by one lock on the device list. Connect gives a device the next id and raises
    /// DPMEventDeviceReady on each control added by Initialize, so a control must be initialized
    /// before it hears of devices or operations. Each Begin call returns an operation id at once
    /// and runs the work on a pool thread, after which DPMControl.Start raises GotFiles, Progress
    /// plus OperationCompleted, or CopyOperationFailed on each registered control, swallowing
    /// handler exceptions. DeviceSettings hands out and stores deep copies, so changed settings
    /// reach the device only when assigned back. Audio files live in memory with their job data,
    /// while the drive folder on disk takes copies to the device and is scanned for the welcome
    /// screen hash and emptied by FormatCard.
    /// </summary>
    public enum dpmAppearance { dpmAppearanceClassic, dpmAppearanceAdvanced }
    public enum dpmBacklight { dpmBLAuto, dpmBLActiveShort, dpmBLActiveLong, dpmBLAlwaysOn }
    public enum dpmCompressionMode { dpmCompressionModeDSSQP, dpmCompressionModeDSSSP, dpmCompressionModePCM_Mono, dpmCompressionModePCM_Stereo, dpmCompressionModeMP3_StereoDict }
    public enum dpmDateTimeFormat { dpmDateTimeFormatEuropean, dpmDateTimeFormatAmerican }
    public enum dpmDevicePosition { dpmDevicePositionInHand, dpmDevicePositionOnDesk }
    public enum dpmDisplayAreaString { dpmDisplayAreaStringNone, dpmDisplayAreaStringHeader, dpmDisplayAreaStringCDO, dpmDisplayAreaStringCurrentTimeDate, dpmDisplayAreaStringDocName, dpmDisplayAreaStringDriverName, dpmDisplayAreaStringJobType, dpmDisplayStringBarCode, dpmDisplayStringLag,
        // Other names of the four keyword areas: the keyword display-name entries of 019 relabel these display-line items through them.
        dspKeyword1 = dpmDisplayAreaStringHeader, dspKeyword2 = dpmDisplayAreaStringCDO, dspKeyword3 = dpmDisplayAreaStringDocName, dspKeyword4 = dpmDisplayAreaStringDriverName }
    public enum dpmEditMode { dpmEditModeInsert, dpmEditModeOverwrite, dpmEditModeAppend }
    public enum dpmFileCounterSource { dpmFileCounterSourceAutomatic, dpmFileCounterSourceManual }
    public enum dpmFootpedalMode { dpmFootMode_Dictate, dpmFootMode_Transcribe }
    public enum dpmFourPosSwitch { dpmFourPosSwitchPhilips, dpmFourPosSwitchPhilipsClassic, dpmFourPosSwitchGerman, dpmFourPosSwitchInternational, dpmFourPosSwitchStop }
    public enum dpmMicrophoneDirectivity { dpmMicrophoneDirectivityUni, dpmMicrophoneDirectivityOmni }
    public enum dpmMicrophoneSensitivity { dpmMicrophoneSensitivityLow, dpmMicrophoneSensitivityMed, dpmMicrophoneSensitivityHigh }
    public enum dpmRecordingProfile { dpmRecordingProfileDictation, dpmRecordingProfileSddict, dpmRecordingProfilePersonal, dpmRecordingProfileMeeting }
    public enum dpmRecordingState { dpmRecordingStateStandby, dpmRecordingStateRecord, dpmRecordingStateRecordStandby, dpmRecordingStatePlayback, dpmRecordingStatePlaybackStandby }
    public enum dpmSmartButtonConfiguration { dpmSmartButtonDisabled, dpmSmartButtonCreateNewJob, dpmSmartButtonDeleteCurrentFile, dpmSmartButtonEditMode, dpmSmartButtonJobInformation, dpmSmartButtonMainMenu, dpmSmartButtonMuteSpeaker, dpmSmartButtonPlaybackSpeed, dpmSmartButtonSetIndex, dpmSmartButtonSetInstructions, dpmSmartButtonShow, dpmSmartButtonShowKeywords, dpmSmartButtonShowKeywordsAndValues, dpmSmartButtonShowValues, dpmSmartButtonToggleEndOfLife, dpmSmartButtonTogglePriority, dpmSmartButtonToggleProfile, dpmConfScanBarcode,
        // Other names of the four "show keyword" items: the keyword display-name entries of 019 relabel these items through them.
        sbcSTOPNEWFILE = dpmSmartButtonShowKeywords, sbcSTOPPROCESSNEXT = dpmSmartButtonShowValues, sbcSTOPDIKTATSTART = dpmSmartButtonShowKeywordsAndValues, sbcSTOPOPENFOLDER = dpmSmartButtonShow }
    public enum dpmSmartButtons { dpmSmartButtons1, dpmSmartButtons2, dpmSmartButtons3 }

    public delegate void DPMEventDeviceReadyHandler(int deviceId);
    public delegate void DPMEventDeviceDisconnectedHandler(int deviceId);
    public delegate void DPMEventProgressHandler(string bstrFileName, int percentComplete, int percentSingle);
    public delegate void DPMEventGotFilesHandler(ulong operationId, IDPMDeviceFileInfo[] files);
    public delegate void DPMEventOperationFailedHandler(ulong operationId, uint errorCode, ref string errorMessage);
    public delegate void DPMEventOperationCompletedHandler(ulong operationId);
    public delegate void DPMEventCopyOperationFailedHandler(ulong operationId, uint errorCode, ref string errorMessage, ref string fileName);

    /// <summary>A COM indexed property: get and set through an indexer.</summary>
    public sealed class DpmIndexedProperty<TIndex, TValue>
    {
        private readonly Func<TIndex, TValue> _get;
        private readonly Action<TIndex, TValue> _set;
        public DpmIndexedProperty(Func<TIndex, TValue> get, Action<TIndex, TValue> set) { _get = get; _set = set; }
        public TValue this[TIndex index] { get => _get(index); set => _set(index, value); }
    }

    /// <summary>The two-argument indexed property KeywordContentString[keyword, item].</summary>
    public sealed class DpmKeywordContent
    {
        private readonly string[,] _content;
        internal DpmKeywordContent(string[,] content) => _content = content;
        public string this[int keyword, int item] { get => _content[keyword, item] ?? ""; set => _content[keyword, item] = value; }
    }

    public interface IDPMRecordingProfile
    {
        dpmCompressionMode RecordingMode { get; set; }
        dpmMicrophoneSensitivity MicrophoneSensitivity { get; set; }
        dpmMicrophoneDirectivity get_MicrophoneDirectivity(dpmDevicePosition position);
        void set_MicrophoneDirectivity(dpmDevicePosition position, dpmMicrophoneDirectivity value);
    }

    public interface IDPMDeviceSettings
    {
        string FirmwareVersion { get; }
        dpmRecordingProfile ActiveRecordingProfile { get; set; }
        dpmAppearance Appearance { get; set; }
        dpmBacklight Backlight { get; set; }
        dpmDateTimeFormat DateTimeFormat { get; set; }
        dpmEditMode EditMode { get; set; }
        dpmFileCounterSource FileCounterSource { get; set; }
        dpmFootpedalMode FootpedalMode { get; set; }
        dpmFourPosSwitch FourPosSwitch { get; set; }
        dpmMicrophoneSensitivity MicrophoneSensitivity { get; set; }
        dpmCompressionMode RecordingMode { get; set; }
        int DownloadFilter { get; set; }
        int FileCounter { get; set; }
        int SliderJumpBackTime { get; set; }
        string Keyword1String { get; set; }
        bool CueReviewSound { get; set; }
        bool DLSButtonEnabled { get; set; }
        bool DeleteFilesAfterDownload { get; set; }
        bool DeviceBeep { get; set; }
        bool EOLButtonEnabled { get; set; }
        bool EnableUSBAudio { get; set; }
        bool MinusButtonEnabled { get; set; }
        bool NoiseReduction { get; set; }
        bool ObligatoryKeywordSelection { get; set; }
        bool OneFile { get; set; }
        bool PlusButtonEnabled { get; set; }
        bool ProhibitFileAlteration { get; set; }
        bool ProtectDevice { get; set; }
        bool RecordNotify { get; set; }
        bool VoiceActivation { get; set; }
        DpmIndexedProperty<dpmRecordingProfile, IDPMRecordingProfile> RecordingProfile { get; }
        DpmKeywordContent KeywordContentString { get; }
        bool get_KeywordBarcodeScan(int keyword);
        void set_KeywordBarcodeScan(int keyword, bool value);
        dpmDisplayAreaString get_KeywordDisplayAreaStrings(int line);
        void set_KeywordDisplayAreaStrings(int line, dpmDisplayAreaString value);
        bool get_KeywordMandatory(int keyword);
        void set_KeywordMandatory(int keyword, bool value);
        string get_KeywordUsageString(int keyword);
        void set_KeywordUsageString(int keyword, string value);
        dpmSmartButtonConfiguration get_SmartButtonConfiguration(dpmSmartButtons button, dpmRecordingState state);
        void set_SmartButtonConfiguration(dpmSmartButtons button, dpmRecordingState state, dpmSmartButtonConfiguration value);
    }

    public interface IDPMFileInfo
    {
        string Author { get; }
        int JobNumber { get; }
        bool EOL { get; }
        int DictationLength { get; }
        string RecordingStartDate { get; }
        string RecordingStartTime { get; }
        string LastModifiedDate { get; }
        string LastModifiedTime { get; }
        int KeywordContentCount { get; }
        DpmIndexedProperty<int, string> KeywordContentString { get; }
    }

    public interface IDPMDeviceFileInfo
    {
        string FileName { get; }
        ulong FileSize { get; }
        IDPMFileInfo FileInfo { get; }
    }

    /// <summary>A list of file names, indexed from 1.</summary>
    public interface IDPMFileList
    {
        int Count { get; }
        string this[int index] { get; }
    }

    public interface IDPMDeviceCapabilities
    {
        string DeviceName { get; }
        int ProductId { get; }
    }

    public interface IDPMFileOperation
    {
        ulong BeginCopyFileToDevice(string sourceFilePath, string targetFileName);
        ulong BeginGetFileInfoFromDevice();
        ulong BeginCopyFileFromDeviceEx(string[] fileNames, ulong[] fileSizes, string[] destinationPaths);
        ulong BeginDeleteFileFromDevice(string fileName);
    }

    public interface IDPMDevice
    {
        IDPMDeviceCapabilities DeviceCapacilities { get; }
        string MACAddress { get; }
        string FirmwareVersion { get; }
        /// <summary>Root folder of the device's drive.</summary>
        string DriveLetter { get; }
        /// <summary>Get reads a copy of the device settings; set writes the given settings to the device.</summary>
        IDPMDeviceSettings DeviceSettings { get; set; }
        IDPMFileOperation FileOperation { get; }
        /// <summary>SHA1 hash of the welcome screen image on the device (byte[]).</summary>
        object WelcomeScreenHash { get; }
        void SynchronizeDateTime();
        void FormatCard();
        void ResetToFactoryDefaults();
    }

    /// <summary>The SDK entry point: devices by id and the events of device and file operations.</summary>
    public class DPMControl
    {
        private static readonly List<DPMDevice> s_devices = new List<DPMDevice>();
        private static readonly List<DPMControl> s_controls = new List<DPMControl>();
        private static int s_nextId = 1;
        private static long s_nextOperationId;

        public event DPMEventDeviceReadyHandler? DPMEventDeviceReady;
        public event DPMEventDeviceDisconnectedHandler? DPMEventDeviceDisconnected;
        public event DPMEventProgressHandler? DPMEventProgress;
        public event DPMEventGotFilesHandler? DPMEventGotFiles;
        /// <summary>Not raised by the simulation: reading the file list of a simulated device does not fail.</summary>
        public event DPMEventOperationFailedHandler? DPMEventOperationFailed;
        public event DPMEventOperationCompletedHandler? DPMEventOperationCompleted;
        public event DPMEventCopyOperationFailedHandler? DPMEventCopyOperationFailed;

        public DpmIndexedProperty<int, IDPMDevice> DPMDevice => new DpmIndexedProperty<int, IDPMDevice>(
            id => { lock (s_devices) return s_devices.FirstOrDefault(d => d.Id == id) ?? throw new ArgumentException("no device with id " + id); },
            (id, value) => throw new NotSupportedException("read-only"));

        /// <summary>Starts the events; raises DPMEventDeviceReady for every device already plugged in.</summary>
        public void Initialize()
        {
            DPMDevice[] present;
            lock (s_devices) { s_controls.Add(this); present = s_devices.ToArray(); }
            foreach (var device in present) Raise(DPMEventDeviceReady, h => h(device.Id));
        }

        public void Deinitialize() { lock (s_devices) s_controls.Remove(this); }

        /// <summary>Plugs a simulated device in: it gets an id and every initialized control raises DPMEventDeviceReady.</summary>
        public static DPMDevice Connect(DPMDevice device)
        {
            lock (s_devices) { device.Id = s_nextId++; s_devices.Add(device); }
            foreach (var control in Controls()) Raise(control.DPMEventDeviceReady, h => h(device.Id));
            return device;
        }

        public static void Disconnect(DPMDevice device)
        {
            lock (s_devices) s_devices.Remove(device);
            foreach (var control in Controls()) Raise(control.DPMEventDeviceDisconnected, h => h(device.Id));
        }

        /// <summary>The devices plugged in now (the SpeechMike stand-in lists them too).</summary>
        public static IReadOnlyList<DPMDevice> ConnectedDevices { get { lock (s_devices) return s_devices.ToArray(); } }

        /// <summary>Calls each handler on its own, as a COM connection point calls each sink: one failing handler does not stop the others.</summary>
        private static void Raise<T>(T? handlers, Action<T> call) where T : Delegate
        {
            if (handlers == null) return;
            foreach (var handler in handlers.GetInvocationList().Cast<T>())
            {
                try { call(handler); }
                catch (Exception) { }
            }
        }

        private static DPMControl[] Controls() { lock (s_devices) return s_controls.ToArray(); }

        /// <summary>Runs a file operation in the background and reports its end to every control.</summary>
        internal static ulong Start(Func<ulong, DpmOperationResult> operation)
        {
            var operationId = (ulong)Interlocked.Increment(ref s_nextOperationId);
            Task.Run(() =>
            {
                var result = operation(operationId);
                foreach (var control in Controls())
                {
                    var message = result.ErrorMessage;
                    var file = result.FileName;
                    if (result.Files != null) Raise(control.DPMEventGotFiles, h => h(operationId, result.Files));
                    else if (result.ErrorCode == 0)
                    {
                        Raise(control.DPMEventProgress, h => h(file, 100, 100));
                        Raise(control.DPMEventOperationCompleted, h => h(operationId));
                    }
                    else Raise(control.DPMEventCopyOperationFailed, h => h(operationId, result.ErrorCode, ref message, ref file));
                }
            });
            return operationId;
        }
    }

    internal sealed class DpmOperationResult
    {
        public uint ErrorCode;
        public string ErrorMessage = "";
        public string FileName = "";
        public IDPMDeviceFileInfo[]? Files;
    }

    internal sealed class DPMDeviceCapabilities : IDPMDeviceCapabilities
    {
        public string DeviceName { get; set; } = "";
        public int ProductId { get; set; }
    }

    /// <summary>A simulated DPM recorder: settings, audio files with their job data, and a drive folder.</summary>
    public class DPMDevice : IDPMDevice, IDPMFileOperation
    {
        public const uint ErrorFileNotFound = 2;
        public const uint ErrorWriteFailed = 5;
        private readonly DPMDeviceCapabilities _capabilities;
        private DPMDeviceSettings _settings;
        private readonly List<DPMDeviceFileInfo> _files = new List<DPMDeviceFileInfo>();

        public DPMDevice(string deviceName, string macAddress, string firmwareVersion, string driveFolder, int productId = 0)
        {
            _capabilities = new DPMDeviceCapabilities { DeviceName = deviceName, ProductId = productId };
            MACAddress = macAddress;
            FirmwareVersion = firmwareVersion;
            DriveLetter = driveFolder;
            Directory.CreateDirectory(driveFolder);
            _settings = new DPMDeviceSettings(firmwareVersion);
        }

        public int Id { get; internal set; }
        public IDPMDeviceCapabilities DeviceCapacilities => _capabilities;
        public string MACAddress { get; }
        public string FirmwareVersion { get; set; }
        public string DriveLetter { get; }

        public IDPMDeviceSettings DeviceSettings
        {
            get { lock (_files) return _settings.Copy(FirmwareVersion); }
            set { lock (_files) _settings = ((DPMDeviceSettings)value).Copy(FirmwareVersion); }
        }

        public IDPMFileOperation FileOperation => this;

        /// <summary>SHA1 of the welcome screen: the newest .bmp/.png on the drive, or empty when there is none.</summary>
        public object WelcomeScreenHash
        {
            get
            {
                var image = Directory.GetFiles(DriveLetter).Where(f => f.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
                if (image == null) return new byte[0];
                using var sha = SHA1.Create();
                return sha.ComputeHash(File.ReadAllBytes(image));
            }
        }

        /// <summary>The simulated device keeps no clock of its own.</summary>
        public void SynchronizeDateTime() { }

        /// <summary>Removes every audio file and every file on the drive.</summary>
        public void FormatCard()
        {
            lock (_files) _files.Clear();
            foreach (var file in Directory.GetFiles(DriveLetter)) File.Delete(file);
        }

        public void ResetToFactoryDefaults() { lock (_files) _settings = new DPMDeviceSettings(FirmwareVersion); }

        /// <summary>Puts an audio file on the device. Dates are written as the device does: yyMMdd and HHmmss.</summary>
        public void AddFile(string fileName, byte[] content, string author, int jobNumber, bool endOfLetter, DateTime recorded, int dictationLengthMs = 1000, params string[] keywords)
        {
            var info = new DPMFileInfo
            {
                Author = author, JobNumber = jobNumber, EOL = endOfLetter, DictationLength = dictationLengthMs,
                RecordingStartDate = recorded.ToString("yyMMdd"), RecordingStartTime = recorded.ToString("HHmmss"),
                LastModifiedDate = recorded.ToString("yyMMdd"), LastModifiedTime = recorded.ToString("HHmmss"), Keywords = keywords
            };
            lock (_files) _files.Add(new DPMDeviceFileInfo(fileName, content, info));
        }

        public IReadOnlyList<string> FileNames { get { lock (_files) return _files.Select(f => f.FileName).ToArray(); } }

        public ulong BeginCopyFileToDevice(string sourceFilePath, string targetFileName) => DPMControl.Start(_ =>
        {
            try { File.Copy(sourceFilePath, Path.Combine(DriveLetter, targetFileName), true); return new DpmOperationResult { FileName = targetFileName }; }
            catch (IOException e) { return new DpmOperationResult { ErrorCode = ErrorWriteFailed, ErrorMessage = e.Message, FileName = sourceFilePath }; }
        });

        public ulong BeginGetFileInfoFromDevice() => DPMControl.Start(_ =>
        {
            lock (_files) return new DpmOperationResult { Files = _files.ToArray() };
        });

        /// <summary>Each destination is a folder (the file keeps its name) or a file path.</summary>
        public ulong BeginCopyFileFromDeviceEx(string[] fileNames, ulong[] fileSizes, string[] destinationPaths) => DPMControl.Start(_ =>
        {
            for (var i = 0; i < fileNames.Length; i++)
            {
                DPMDeviceFileInfo? file;
                lock (_files) file = _files.FirstOrDefault(f => f.FileName == fileNames[i]);
                if (file == null) return new DpmOperationResult { ErrorCode = ErrorFileNotFound, ErrorMessage = "file not found on device", FileName = fileNames[i] };
                try
                {
                    var target = Directory.Exists(destinationPaths[i]) ? Path.Combine(destinationPaths[i], file.FileName) : destinationPaths[i];
                    File.WriteAllBytes(target, file.Content);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return new DpmOperationResult { ErrorCode = ErrorWriteFailed, ErrorMessage = e.Message, FileName = fileNames[i] };
                }
            }
            return new DpmOperationResult { FileName = fileNames.LastOrDefault() ?? "" };
        });

        /// <summary>Deletes the audio file of that name on the device.</summary>
        public ulong BeginDeleteFileFromDevice(string fileName) => DPMControl.Start(_ =>
        {
            lock (_files)
                return _files.RemoveAll(f => f.FileName == fileName) > 0
                    ? new DpmOperationResult { FileName = fileName }
                    : new DpmOperationResult { ErrorCode = ErrorFileNotFound, ErrorMessage = "file not found on device", FileName = fileName };
        });
    }

    internal sealed class DPMDeviceFileInfo : IDPMDeviceFileInfo
    {
        public DPMDeviceFileInfo(string fileName, byte[] content, DPMFileInfo info) { FileName = fileName; Content = content; FileInfo = info; }
        public string FileName { get; }
        public byte[] Content { get; }
        public ulong FileSize => (ulong)Content.Length;
        public IDPMFileInfo FileInfo { get; }
    }

    internal sealed class DPMFileInfo : IDPMFileInfo
    {
        public string Author { get; set; } = "";
        public int JobNumber { get; set; }
        public bool EOL { get; set; }
        public int DictationLength { get; set; }
        public string RecordingStartDate { get; set; } = "";
        public string RecordingStartTime { get; set; } = "";
        public string LastModifiedDate { get; set; } = "";
        public string LastModifiedTime { get; set; } = "";
        public string[] Keywords { get; set; } = new string[0];
        public int KeywordContentCount => Keywords.Length;
        public DpmIndexedProperty<int, string> KeywordContentString => new DpmIndexedProperty<int, string>(i => Keywords[i], (i, v) => Keywords[i] = v);
    }

    internal sealed class DPMRecordingProfile : IDPMRecordingProfile
    {
        private readonly Dictionary<dpmDevicePosition, dpmMicrophoneDirectivity> _directivity = new Dictionary<dpmDevicePosition, dpmMicrophoneDirectivity>();
        public dpmCompressionMode RecordingMode { get; set; }
        public dpmMicrophoneSensitivity MicrophoneSensitivity { get; set; }
        public dpmMicrophoneDirectivity get_MicrophoneDirectivity(dpmDevicePosition position) => _directivity.TryGetValue(position, out var value) ? value : default;
        public void set_MicrophoneDirectivity(dpmDevicePosition position, dpmMicrophoneDirectivity value) => _directivity[position] = value;
        public DPMRecordingProfile Copy()
        {
            var copy = new DPMRecordingProfile { RecordingMode = RecordingMode, MicrophoneSensitivity = MicrophoneSensitivity };
            foreach (var pair in _directivity) copy._directivity[pair.Key] = pair.Value;
            return copy;
        }
    }

    /// <summary>Settings of a simulated DPM recorder, held in memory until written back through IDPMDevice.DeviceSettings.</summary>
    internal sealed class DPMDeviceSettings : IDPMDeviceSettings
    {
        internal const int KeywordCount = 4, KeywordItemCount = 40, DisplayLineCount = 8;
        private Dictionary<dpmRecordingProfile, DPMRecordingProfile> _profiles = Enum.GetValues(typeof(dpmRecordingProfile)).Cast<dpmRecordingProfile>().ToDictionary(p => p, _ => new DPMRecordingProfile());
        private string[,] _keywordContent = new string[KeywordCount, KeywordItemCount];
        private bool[] _barcodeScan = new bool[KeywordCount], _mandatory = new bool[KeywordCount];
        private string[] _usage = Enumerable.Repeat("", KeywordCount).ToArray();
        private dpmDisplayAreaString[] _displayLines = new dpmDisplayAreaString[DisplayLineCount];
        private Dictionary<(dpmSmartButtons, dpmRecordingState), dpmSmartButtonConfiguration> _smartButtons = new Dictionary<(dpmSmartButtons, dpmRecordingState), dpmSmartButtonConfiguration>();

        public DPMDeviceSettings(string firmwareVersion) => FirmwareVersion = firmwareVersion;

        public DPMDeviceSettings Copy(string firmwareVersion)
        {
            var copy = (DPMDeviceSettings)MemberwiseClone();
            copy.FirmwareVersion = firmwareVersion;
            copy._profiles = _profiles.ToDictionary(p => p.Key, p => p.Value.Copy());
            copy._keywordContent = (string[,])_keywordContent.Clone();
            copy._barcodeScan = (bool[])_barcodeScan.Clone();
            copy._mandatory = (bool[])_mandatory.Clone();
            copy._usage = (string[])_usage.Clone();
            copy._displayLines = (dpmDisplayAreaString[])_displayLines.Clone();
            copy._smartButtons = new Dictionary<(dpmSmartButtons, dpmRecordingState), dpmSmartButtonConfiguration>(_smartButtons);
            return copy;
        }

        public string FirmwareVersion { get; private set; }
        public dpmRecordingProfile ActiveRecordingProfile { get; set; }
        public dpmAppearance Appearance { get; set; }
        public dpmBacklight Backlight { get; set; }
        public dpmDateTimeFormat DateTimeFormat { get; set; }
        public dpmEditMode EditMode { get; set; }
        public dpmFileCounterSource FileCounterSource { get; set; }
        public dpmFootpedalMode FootpedalMode { get; set; }
        public dpmFourPosSwitch FourPosSwitch { get; set; }
        public dpmMicrophoneSensitivity MicrophoneSensitivity { get; set; }
        public dpmCompressionMode RecordingMode { get; set; }
        public int DownloadFilter { get; set; }
        public int FileCounter { get; set; }
        public int SliderJumpBackTime { get; set; }
        public string Keyword1String { get; set; } = "";
        public bool CueReviewSound { get; set; }
        public bool DLSButtonEnabled { get; set; }
        public bool DeleteFilesAfterDownload { get; set; }
        public bool DeviceBeep { get; set; }
        public bool EOLButtonEnabled { get; set; }
        public bool EnableUSBAudio { get; set; }
        public bool MinusButtonEnabled { get; set; }
        public bool NoiseReduction { get; set; }
        public bool ObligatoryKeywordSelection { get; set; }
        public bool OneFile { get; set; }
        public bool PlusButtonEnabled { get; set; }
        public bool ProhibitFileAlteration { get; set; }
        public bool ProtectDevice { get; set; }
        public bool RecordNotify { get; set; }
        public bool VoiceActivation { get; set; }

        public DpmIndexedProperty<dpmRecordingProfile, IDPMRecordingProfile> RecordingProfile => new DpmIndexedProperty<dpmRecordingProfile, IDPMRecordingProfile>(
            p => _profiles[p], (p, value) => _profiles[p] = ((DPMRecordingProfile)value).Copy());
        public DpmKeywordContent KeywordContentString => new DpmKeywordContent(_keywordContent);
        public bool get_KeywordBarcodeScan(int keyword) => _barcodeScan[keyword];
        public void set_KeywordBarcodeScan(int keyword, bool value) => _barcodeScan[keyword] = value;
        public dpmDisplayAreaString get_KeywordDisplayAreaStrings(int line) => _displayLines[line];
        public void set_KeywordDisplayAreaStrings(int line, dpmDisplayAreaString value) => _displayLines[line] = value;
        public bool get_KeywordMandatory(int keyword) => _mandatory[keyword];
        public void set_KeywordMandatory(int keyword, bool value) => _mandatory[keyword] = value;
        public string get_KeywordUsageString(int keyword) => _usage[keyword];
        public void set_KeywordUsageString(int keyword, string value) => _usage[keyword] = value;
        public dpmSmartButtonConfiguration get_SmartButtonConfiguration(dpmSmartButtons button, dpmRecordingState state)
            => _smartButtons.TryGetValue((button, state), out var value) ? value : default;
        public void set_SmartButtonConfiguration(dpmSmartButtons button, dpmRecordingState state, dpmSmartButtonConfiguration value) => _smartButtons[(button, state)] = value;
    }
}
