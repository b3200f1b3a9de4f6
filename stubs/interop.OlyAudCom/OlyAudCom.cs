// Stand-in for the Olympus / OM System audio SDK COM interop (interop.OlyAudCom): no USB device is touched.
// Devices are simulated and held in memory: plug one in with OADeviceManager.Connect(new OADevice {...}),
// give it files with OADevice.AddFile(...). Only the members that 017 and 019 call, plus what a simulated
// device needs. The eight embedded types of 019 (src/interop/OlyAudCom/Interop.OlyAudCom.cs) are compiled
// into this assembly too (see the csproj).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace interop.OlyAudCom
{
    public enum oaDeviceEvent { OA_EVENT_DEVICE_CONNECT = 1, OA_EVENT_DEVICE_DISCONNECT = 2 }
    public enum oaProcessingMode { OA_FILECONTROL_PROCESSING_MODE_SYNC = 0, OA_FILECONTROL_PROCESSING_MODE_ASYNC = 1 }
    public enum oaMediaType { OA_MEDIATYPE_BUILTIN = 0, OA_MEDIATYPE_REMOVABLE = 1 }
    public enum oaDeviceFolder { OA_DEVICE_FOLDER_A, OA_DEVICE_FOLDER_B, OA_DEVICE_FOLDER_C, OA_DEVICE_FOLDER_D, OA_DEVICE_FOLDER_E, OA_DEVICE_FOLDER_F, OA_DEVICE_FOLDER_G }
    public enum oaDssDictationStatus { OA_DSS_DICTATION_STATUS_RECORDING_FINISHED = 0, OA_DSS_DICTATION_STATUS_RECORDING_PENDING = 1 }
    public enum oaOptionItemInitialValue { OA_OPTIONITEM_INITIALVALUE_DEFAULT = 0, OA_OPTIONITEM_INITIALVALUE_BLANK = 1 }
    public enum oaLock { OA_LOCK_OFF, OA_LOCK_ON }
    public enum oaEncryptionLevels { OA_ENCRYPTION_LEVEL_NONE, OA_ENCRYPTION_LEVEL_STANDARD, OA_ENCRYPTION_LEVEL_HIGH }
    public enum oaFolderVoiceRecognition { OA_AUTO_VOICERECOGNITION_OFF, OA_AUTO_VOICERECOGNITION_ON }
    public enum oaDimLightTime { OA_DIMLIGHT_TIME_30SEC, OA_DIMLIGHT_TIME_1MIN, OA_DIMLIGHT_TIME_2MIN, OA_DIMLIGHT_TIME_5MIN, OA_DIMLIGHT_TIME_ALWAYS_ON }
    public enum oaDisplayItem { OA_DISPLAYITEM_BLANK, OA_DISPLAYITEM_AUTHORID, OA_DISPLAYITEM_WORKTYPE, OA_DISPLAYITEM_OPTIONITEM1, OA_DISPLAYITEM_OPTIONITEM2, OA_DISPLAYITEM_OPTIONITEM3, OA_DISPLAYITEM_OPTIONITEM4, OA_DISPLAYITEM_OPTIONITEM5, OA_DISPLAYITEM_OPTIONITEM6, OA_DISPLAYITEM_OPTIONITEM7, OA_DISPLAYITEM_OPTIONITEM8, OA_DISPLAYITEM_OPTIONITEM9, OA_DISPLAYITEM_OPTIONITEM10 }
    public enum oaDownloadFileTypes { OA_DOWNLOAD_FILETYPES_ALL, OA_DOWNLOAD_FILETYPES_FIHISHED }
    public enum oaDvrFunctionID { OA_DVR_FUNCID_DISABLE, OA_DVR_FUNCID_ALL_COPY, OA_DVR_FUNCID_AUTO_VR, OA_DVR_FUNCID_FILE_COPY, OA_DVR_FUNCID_FILE_LOCK, OA_DVR_FUNCID_FILTER, OA_DVR_FUNCID_FOLDER, OA_DVR_FUNCID_FOLDER_COPY, OA_DVR_FUNCID_INDEX, OA_DVR_FUNCID_INFORMATION, OA_DVR_FUNCID_INSERT, OA_DVR_FUNCID_LIST, OA_DVR_FUNCID_MICMODE, OA_DVR_FUNCID_MICSENSE, OA_DVR_FUNCID_NEW, OA_DVR_FUNCID_PENDING, OA_DVR_FUNCID_PRIORITY, OA_DVR_FUNCID_REC_MODE, OA_DVR_FUNCID_SEND, OA_DVR_FUNCID_SPEED, OA_DVR_FUNCID_VCVA, OA_DVR_FUNCID_VERBAL }
    public enum oaFileInformation { OA_FILEINFORMATION_DATETIME, OA_FILEINFORMATION_WORKTYPE, OA_FILEINFORMATION_OPTIONITEM1, OA_FILEINFORMATION_OPTIONITEM2, OA_FILEINFORMATION_OPTIONITEM3, OA_FILEINFORMATION_OPTIONITEM4, OA_FILEINFORMATION_OPTIONITEM5, OA_FILEINFORMATION_OPTIONITEM6, OA_FILEINFORMATION_OPTIONITEM7, OA_FILEINFORMATION_OPTIONITEM8, OA_FILEINFORMATION_OPTIONITEM9, OA_FILEINFORMATION_OPTIONITEM10 }
    public enum oaFunctionButtonMode { OA_FUNCBUTTON_MODE_STOP, OA_FUNCBUTTON_MODE_PLAY, OA_FUNCBUTTON_MODE_REC, OA_FUNCBUTTON_MODE_NEW, OA_FUNCBUTTON_MODE_LIST }
    public enum oaLanguages { OA_LANGUAGES_EN, OA_LANGUAGES_CZ, OA_LANGUAGES_DA, OA_LANGUAGES_DE, OA_LANGUAGES_DU, OA_LANGUAGES_ES, OA_LANGUAGES_FR, OA_LANGUAGES_IT, OA_LANGUAGES_PO, OA_LANGUAGES_RU, OA_LANGUAGES_SW }
    public enum oaLEDColor { OA_LEDCOLOR_OFF, OA_LEDCOLOR_RED, OA_LEDCOLOR_BLUE, OA_LEDCOLOR_GREEN, OA_LEDCOLOR_ORANGE, OA_LEDCOLOR_YELLOW }
    public enum oaLEDColorOperation { OA_LEDCOLOR_OPERATION_PLAY, OA_LEDCOLOR_OPERATION_REC_INSERT, OA_LEDCOLOR_OPERATION_REC_OVERWRITE }
    public enum oaLightningTime { OA_LIGHTNING_TIME_5SEC, OA_LIGHTNING_TIME_10SEC, OA_LIGHTNING_TIME_30SEC, OA_LIGHTNING_TIME_1MIN, OA_LIGHTNING_TIME_2MIN, OA_LIGHTNING_TIME_5MIN }
    public enum oaMicrophoneMode { OA_MICROPHONEMODE_DICTATION1, OA_MICROPHONEMODE_DICTATION2, OA_MICROPHONEMODE_CONFERENCE }
    public enum oaMicrophoneSensitivity { OA_MICSENSE_DICTATION, OA_MICSENSE_CONFERENCE, OA_MICSENSE_CLOSETALK, OA_MICSENSE_AUTO }
    public enum oaPowerSaveModes { OA_POWER_SAVEMODES_OFF, OA_POWER_SAVEMODES_5MIN, OA_POWER_SAVEMODES_10MIN, OA_POWER_SAVEMODES_30MIN, OA_POWER_SAVEMODES_1H }
    public enum oaRecordingFormats { OA_RECORDING_FORMATS_DSS_SP, OA_RECORDING_FORMATS_DSS_LP, OA_RECORDING_FORMATS_DSS_QP, OA_RECORDING_FORMATS_PCM_M, OA_RECORDING_FORMATS_PCM_S, OA_RECORDING_FORMATS_MP3_64_M, OA_RECORDING_FORMATS_MP3_128, OA_RECORDING_FORMATS_MP3_192, OA_RECORDING_FORMATS_MP3_256, OA_RECORDING_FORMATS_MP3_320 }
    public enum oaRecordingOperations { OA_RECORDING_OPERATIONS_OVERWRITE, OA_RECORDING_OPERATIONS_INSERT, OA_RECORDING_OPERATIONS_APPEND }
    public enum oaReviewSkip { OA_REVIEW_SKIP_1SEC, OA_REVIEW_SKIP_3SEC, OA_REVIEW_SKIP_5SEC }
    public enum oaSliderTypes { OA_SLIDER_TYPES_TYPEA, OA_SLIDER_TYPES_TYPEB, OA_SLIDER_TYPES_TYPEC }
    public enum oaSplash { OA_SPLASH_DEFAULT, OA_SPLASH_CUSTOM }
    public enum oaTimeFormat { OA_TIMEFORMAT_12H, OA_TIMEFORMAT_24H }
    public enum oaUSBModes { OA_USB_MODES_MODE1, OA_USB_MODES_MODE4 }

    public struct OA_DVROPTIONITEM
    {
        public string label;
        public string defaultValue;
        public oaOptionItemInitialValue initailValue;
        public int itemInput;
        public int startPos;
        public int endPos;
    }

    public struct OA_AUTHORPROFILE { public int priorityLevel; }

    public struct OA_WORKTYPE { public OA_DVROPTIONITEM[] optionItem; }

    public struct OA_FILEPROPERTY
    {
        public DateTime creationTime;
        public DateTime lastWriteTime;
        public ulong fileSize;
    }

    /// <summary>A COM indexed property: get and set through an indexer.</summary>
    public sealed class OAIndexedProperty<TIndex, TValue>
    {
        private readonly Func<TIndex, TValue> _get;
        private readonly Action<TIndex, TValue> _set;
        public OAIndexedProperty(Func<TIndex, TValue> get, Action<TIndex, TValue> set) { _get = get; _set = set; }
        public TValue this[TIndex index] { get => _get(index); set => _set(index, value); }
    }

    /// <summary>The two-argument indexed property Advanced_FunctionButton_Function[button, mode].</summary>
    public sealed class OAFunctionButtonFunctions
    {
        private readonly IOADvrSettings3 _settings;
        internal OAFunctionButtonFunctions(IOADvrSettings3 settings) => _settings = settings;
        public oaDvrFunctionID this[oaButtonID button, oaFunctionButtonMode mode]
        {
            get => _settings.get_Advanced_FunctionButton_Function(button, mode);
            set => _settings.set_Advanced_FunctionButton_Function(button, mode, value);
        }
    }

    /// <summary>Receives the progress of an asynchronous file operation or firmware update.</summary>
    public interface IOAProgressNotify
    {
        void Progress(int percent, bool indeterminate);
        void Completed();
        void Failed(int errorCode);
    }

    public interface IOAEnumDvrFile
    {
        int Count { get; }
        OADeviceFile Next();
    }

    public interface IOAFile
    {
        string FileName { get; }
        string DssAuthorID { get; }
        string DssWorkTypeID { get; }
        uint DssJobNumber { get; }
        oaDssDictationStatus DssDictationStatus { get; }
        uint AudioDuration { get; }
        OA_FILEPROPERTY FileProperty { get; }
    }

    public interface IOADvrDevice
    {
        uint JobNumber { get; set; }
        DateTime DateAndTime { get; set; }
        IOAEnumDvrFile GetFileList(oaMediaType mediaType, oaDeviceFolder folder);
        void QueryDvrFunctionInterface(ref Guid iid, out IntPtr unknown);
    }

    public interface IOARmDevice
    {
        void QueryRmFunctionInterface(ref Guid iid, out IntPtr unknown);
    }

    public interface IOAFirmwareUpdate
    {
        void PrepareFirmware(string firmwareFilePath);
        void StartUpdate(IOAProgressNotify progress);
    }

    public interface IOADvrSettings3
    {
        void Transfer();
        void Reset();

        bool Advanced_AuthorList_SelectionPrompt { get; set; }
        bool Advanced_AuthorList_SelectionPrompt_EnableFilter { get; set; }
        bool Advanced_General_EnableRemovableMedia { get; set; }
        bool Advanced_General_Permission_FileDelete { get; set; }
        bool Advanced_General_Permission_MenuSet { get; set; }
        bool Advanced_General_Permission_RewButton { get; set; }
        bool Advanced_WorktypeList_SelectionPrompt { get; set; }
        bool Menu_Display_LEDMode { get; set; }
        bool Menu_General_CueReview_Sound { get; set; }
        bool Menu_Recording_VCVAMode { get; set; }
        string Advanced_General_SplashMessage_String { get; set; }
        oaDSSModes Advanced_Dictation_DSSMode { get; set; }
        oaDownloadFileTypes Advanced_Dictation_DownloadFileType { get; set; }
        oaRecordingOperations Advanced_Dictation_RecordingOperation { get; set; }
        oaFileInformation Advanced_Display_FileInformation { get; set; }
        oaDisplayItem Advanced_Display_UpperArea { get; set; }
        oaDisplayItem Advanced_Display_LowerArea { get; set; }
        oaSliderTypes Advanced_FunctionButton_SliderType { get; set; }
        oaBeepEvents Advanced_General_BeepEventType { get; set; }
        oaSplash Advanced_General_SplashMessage_Type { get; set; }
        oaBrightness Menu_Display_Brightness { get; set; }
        oaDateFormat Menu_Display_DateFormat { get; set; }
        oaDimLightTime Menu_Display_DimLight_Time { get; set; }
        oaLanguages Menu_Display_Language { get; set; }
        oaLightningTime Menu_Display_LightingTime { get; set; }
        oaTimeFormat Menu_Display_TimeFormat { get; set; }
        oaBeepSounds Menu_General_BeepSound { get; set; }
        oaCueReviewSpeed Menu_General_CueReview_Speed { get; set; }
        oaMediaType Menu_General_MediaType { get; set; }
        oaPowerSaveModes Menu_General_PowerSaveMode { get; set; }
        oaReviewSkip Menu_General_ReviewSkip { get; set; }
        oaUSBModes Menu_General_USBMode { get; set; }
        oaRecordingFormats Menu_Recording_Format { get; set; }
        oaMicrophoneMode Menu_Recording_MicrophoneMode { get; set; }
        oaMicrophoneSensitivity Menu_Recording_MicrophoneSensitivity { get; set; }

        OA_FOLDERPROPERTY get_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder folder);
        void set_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder folder, OA_FOLDERPROPERTY value);
        oaDvrFunctionID get_Advanced_FunctionButton_Function(oaButtonID button, oaFunctionButtonMode mode);
        void set_Advanced_FunctionButton_Function(oaButtonID button, oaFunctionButtonMode mode, oaDvrFunctionID value);
        OAFunctionButtonFunctions Advanced_FunctionButton_Function { get; }
        oaLEDColor this[oaLEDColorOperation operation] { get; set; }

        /// <summary>Author list: entries 0..CurrentEntryCount-1; an empty id ends the list.</summary>
        int Advanced_AuthorList_CurrentEntryCount { get; }
        int Advanced_AuthorList_ActiveEntryNo { get; set; }
        OAIndexedProperty<int, string> Advanced_AuthorList_AuthorID { get; }
        OAIndexedProperty<int, OA_AUTHORPROFILE> Advanced_AuthorList_AuthorProfile { get; }

        /// <summary>Worktype list: entries 0..EntryCount-1; an empty id ends the list.</summary>
        int Advanced_WorktypeList_EntryCount { get; }
        int Advanced_WorktypeList_ActiveEntryNo { get; set; }
        OAIndexedProperty<int, string> Advanced_WorktypeList_WorkTypeID { get; }
        OAIndexedProperty<int, OA_WORKTYPE> Advanced_WorktypeList_WorkType { get; }
    }

    /// <summary>Connects and disconnects simulated devices and tells every manager about it.</summary>
    public class OADeviceManager
    {
        private static readonly List<OADevice> s_devices = new List<OADevice>();
        private static readonly List<OADeviceManager> s_managers = new List<OADeviceManager>();
        private static uint s_nextHandle = 1;

        public OADeviceManager() { lock (s_devices) s_managers.Add(this); }

        /// <summary>Raised on plug-in and removal of a device, with its handle.</summary>
        public event Action<oaDeviceEvent, uint>? DeviceNotify;

        public OADevice GetDevice(uint handle)
        {
            lock (s_devices) return s_devices.FirstOrDefault(d => d.Handle == handle) ?? throw new COMException("no device with handle " + handle);
        }

        /// <summary>Handles of the devices plugged in now.</summary>
        public uint[] GetDeviceHandles() { lock (s_devices) return s_devices.Select(d => d.Handle).ToArray(); }

        /// <summary>Stops the notifications of this manager.</summary>
        public void Close() { lock (s_devices) s_managers.Remove(this); }

        /// <summary>Plugs a simulated device in: it gets a handle and every manager raises OA_EVENT_DEVICE_CONNECT.</summary>
        public static OADevice Connect(OADevice device)
        {
            lock (s_devices) { device.Handle = s_nextHandle++; s_devices.Add(device); }
            Notify(oaDeviceEvent.OA_EVENT_DEVICE_CONNECT, device.Handle);
            return device;
        }

        public static void Disconnect(OADevice device)
        {
            lock (s_devices) s_devices.Remove(device);
            Notify(oaDeviceEvent.OA_EVENT_DEVICE_DISCONNECT, device.Handle);
        }

        private static void Notify(oaDeviceEvent deviceEvent, uint handle)
        {
            OADeviceManager[] managers;
            lock (s_devices) managers = s_managers.ToArray();
            foreach (var manager in managers) manager.DeviceNotify?.Invoke(deviceEvent, handle);
        }
    }

    /// <summary>A simulated recorder (DS: IOADvrDevice) or microphone (RecMic: IOARmDevice) with its stored settings and files.</summary>
    public class OADevice : IOADvrDevice, IOARmDevice
    {
        internal static readonly Guid IID_IOADvrSettings3 = new Guid("d27e602d-5d5a-4c0c-ab9f-9538251d7f3e");
        internal static readonly Guid IID_IOAFirmwareUpdate = new Guid("d178db88-730f-493b-8ac5-bbd1b117aa5f");

        public string DeviceName { get; set; } = "DS-9000";
        public uint Handle { get; internal set; }
        public int ProductID { get; set; }
        public int VendorID { get; set; }
        public string SerialNumber { get; set; } = "";
        /// <summary>Major in the upper 16 bits, minor in the lowest byte.</summary>
        public uint FirmwareVersion { get; set; }
        public uint JobNumber { get; set; }
        /// <summary>
        /// This is set once, when the object is built, and never advances, unlike a recorder's own
        /// clock; reading it twice gives the same time unless something assigns it.
        /// </summary>
        public DateTime DateAndTime { get; set; } = DateTime.Now;

        internal OADvrSettings StoredSettings { get; set; } = new OADvrSettings();
        internal readonly List<OADeviceFile> Files = new List<OADeviceFile>();

        public OADeviceFile AddFile(string fileName, byte[] content, string authorId, string workTypeId, uint jobNumber,
            bool finished = true, uint durationMs = 1000, oaMediaType mediaType = oaMediaType.OA_MEDIATYPE_BUILTIN, oaDeviceFolder folder = oaDeviceFolder.OA_DEVICE_FOLDER_A)
        {
            var file = new OADeviceFile(this, fileName, content, authorId, workTypeId, jobNumber,
                finished ? oaDssDictationStatus.OA_DSS_DICTATION_STATUS_RECORDING_FINISHED : oaDssDictationStatus.OA_DSS_DICTATION_STATUS_RECORDING_PENDING,
                durationMs, mediaType, folder);
            lock (Files) Files.Add(file);
            return file;
        }

        public IReadOnlyList<OADeviceFile> GetFiles() { lock (Files) return Files.ToList(); }

        public IOAEnumDvrFile GetFileList(oaMediaType mediaType, oaDeviceFolder folder)
        {
            lock (Files) return new OAEnumDvrFile(Files.Where(f => f.MediaType == mediaType && f.Folder == folder).ToList());
        }

        public void QueryDvrFunctionInterface(ref Guid iid, out IntPtr unknown) => unknown = Query(iid);

        public void QueryRmFunctionInterface(ref Guid iid, out IntPtr unknown) => unknown = Query(iid);

        /// <summary>Hands out a COM pointer to a fresh settings snapshot or firmware updater of this device.</summary>
        private IntPtr Query(Guid iid)
        {
            object result = iid == IID_IOADvrSettings3 ? StoredSettings.CopyFor(this)
                : iid == IID_IOAFirmwareUpdate ? new OAFirmwareUpdate(this)
                : throw new InvalidCastException("no interface " + iid);
            return Marshal.GetIUnknownForObject(result);
        }

        /// <summary>A settings snapshot without the COM pointer round trip (for code that runs where COM is absent).</summary>
        public IOADvrSettings3 GetSettingsSnapshot() => StoredSettings.CopyFor(this);
    }

    internal sealed class OAEnumDvrFile : IOAEnumDvrFile
    {
        private readonly List<OADeviceFile> _files;
        private int _position;
        public OAEnumDvrFile(List<OADeviceFile> files) => _files = files;
        public int Count => _files.Count;
        public OADeviceFile Next() => _position < _files.Count ? _files[_position++] : throw new InvalidOperationException("no more files");
    }

    public class OADeviceFile : IOAFile
    {
        internal OADeviceFile(OADevice device, string fileName, byte[] content, string authorId, string workTypeId, uint jobNumber,
            oaDssDictationStatus status, uint durationMs, oaMediaType mediaType, oaDeviceFolder folder)
        {
            Device = device; FileName = fileName; Content = content; DssAuthorID = authorId; DssWorkTypeID = workTypeId;
            DssJobNumber = jobNumber; DssDictationStatus = status; AudioDuration = durationMs; MediaType = mediaType; Folder = folder;
            // Creation and last-write times are both the moment AddFile ran, not times read from a
            // device's storage.
            var now = DateTime.Now;
            FileProperty = new OA_FILEPROPERTY { creationTime = now, lastWriteTime = now, fileSize = (ulong)content.Length };
        }

        internal OADevice Device { get; }
        internal byte[] Content { get; }
        internal oaMediaType MediaType { get; }
        internal oaDeviceFolder Folder { get; }
        public string FileName { get; }
        public string DssAuthorID { get; }
        public string DssWorkTypeID { get; }
        public uint DssJobNumber { get; }
        public oaDssDictationStatus DssDictationStatus { get; }
        public uint AudioDuration { get; }
        public OA_FILEPROPERTY FileProperty { get; }
    }

    /// <summary>Copies files off a simulated device and deletes them there.</summary>
    public class OAFileControl
    {
        public const int ErrorFileNotOnDevice = 0x102;
        public const int ErrorWriteFailed = 0x103;

        /// <summary>destinationPath is a folder (the file keeps its name) or a file path; removeFromDevice moves the file.</summary>
        public void Download(OADeviceFile file, string destinationPath, bool removeFromDevice, oaProcessingMode mode, IOAProgressNotify progress)
            => Run(mode, progress, () =>
            {
                if (!Contains(file)) return ErrorFileNotOnDevice;
                try
                {
                    var target = Directory.Exists(destinationPath) ? Path.Combine(destinationPath, file.FileName) : destinationPath;
                    File.WriteAllBytes(target, file.Content);
                }
                catch (IOException) { return ErrorWriteFailed; }
                catch (UnauthorizedAccessException) { return ErrorWriteFailed; }
                if (removeFromDevice) Remove(file);
                return 0;
            });

        public void Delete(OADeviceFile file, oaProcessingMode mode, IOAProgressNotify progress)
            => Run(mode, progress, () => Remove(file) ? 0 : ErrorFileNotOnDevice);

        private static bool Contains(OADeviceFile file) { lock (file.Device.Files) return file.Device.Files.Contains(file); }
        private static bool Remove(OADeviceFile file) { lock (file.Device.Files) return file.Device.Files.Remove(file); }

        internal static void Run(oaProcessingMode mode, IOAProgressNotify progress, Func<int> operation)
        {
            void Work()
            {
                progress.Progress(0, false);
                var error = operation();
                if (error != 0) { progress.Failed(error); return; }
                progress.Progress(100, false);
                progress.Completed();
            }

            if (mode == oaProcessingMode.OA_FILECONTROL_PROCESSING_MODE_ASYNC) Task.Run(Work); else Work();
        }
    }

    /// <summary>
    /// Reads the version of a firmware file. A simulated firmware file holds its version as text
    /// "major.minor" on its first line.
    /// </summary>
    public class OAFirmwareInfo
    {
        public uint FirmwareVersion { get; private set; }

        public void Initialize(string firmwareFilePath) => FirmwareVersion = Read(firmwareFilePath);

        internal static uint Read(string firmwareFilePath)
        {
            var parts = (File.ReadLines(firmwareFilePath).FirstOrDefault() ?? "").Trim().Split('.');
            if (parts.Length != 2 || !ushort.TryParse(parts[0], out var major) || !byte.TryParse(parts[1], out var minor))
                throw new InvalidDataException("not a firmware file: " + firmwareFilePath);
            return ((uint)major << 16) | minor;
        }
    }

    internal sealed class OAFirmwareUpdate : IOAFirmwareUpdate
    {
        public const int ErrorNotPrepared = 0x201;
        private readonly OADevice _device;
        private uint? _version;
        public OAFirmwareUpdate(OADevice device) => _device = device;

        public void PrepareFirmware(string firmwareFilePath) => _version = OAFirmwareInfo.Read(firmwareFilePath);

        /// <summary>Runs in the background; on completion the device reports the new version.</summary>
        public void StartUpdate(IOAProgressNotify progress) => Task.Run(() =>
        {
            if (_version == null) { progress.Failed(ErrorNotPrepared); return; }
            // Progress 0, 25, 50 and 75 is reported back to back with no device work between the
            // steps, so the simulated update ends almost at once.
            for (var percent = 0; percent < 100; percent += 25) progress.Progress(percent, false);
            _device.FirmwareVersion = _version.Value;
            progress.Progress(100, false);
            progress.Completed();
        });
    }

    /// <summary>Settings of a simulated DS recorder: the device keeps one copy, each query hands out a snapshot.</summary>
    internal sealed class OADvrSettings : IOADvrSettings3
    {
        private const int ListCapacity = 20;
        private OADevice? _device;
        private Dictionary<oaDeviceFolder, OA_FOLDERPROPERTY> _folders = new Dictionary<oaDeviceFolder, OA_FOLDERPROPERTY>();
        private Dictionary<(oaButtonID, oaFunctionButtonMode), oaDvrFunctionID> _functions = new Dictionary<(oaButtonID, oaFunctionButtonMode), oaDvrFunctionID>();
        private Dictionary<oaLEDColorOperation, oaLEDColor> _ledColors = new Dictionary<oaLEDColorOperation, oaLEDColor>();
        private string[] _authorIds = new string[ListCapacity];
        private OA_AUTHORPROFILE[] _authorProfiles = new OA_AUTHORPROFILE[ListCapacity];
        private string[] _workTypeIds = new string[ListCapacity];
        private OA_WORKTYPE[] _workTypes = new OA_WORKTYPE[ListCapacity];

        /// <summary>Factory state: every enum setting holds its first value, every folder is enabled.</summary>
        public OADvrSettings()
        {
            foreach (var property in typeof(OADvrSettings).GetProperties().Where(p => p.PropertyType.IsEnum && p.CanWrite && p.GetIndexParameters().Length == 0))
                property.SetValue(this, Enum.GetValues(property.PropertyType).GetValue(0));
            foreach (oaDeviceFolder folder in Enum.GetValues(typeof(oaDeviceFolder)))
                _folders[folder] = new OA_FOLDERPROPERTY { enable = 1, name = folder.ToString().Substring(folder.ToString().Length - 1) };
        }

        internal OADvrSettings CopyFor(OADevice device)
        {
            var copy = (OADvrSettings)MemberwiseClone();
            copy._device = device;
            copy._folders = new Dictionary<oaDeviceFolder, OA_FOLDERPROPERTY>(_folders);
            copy._functions = new Dictionary<(oaButtonID, oaFunctionButtonMode), oaDvrFunctionID>(_functions);
            copy._ledColors = new Dictionary<oaLEDColorOperation, oaLEDColor>(_ledColors);
            copy._authorIds = (string[])_authorIds.Clone();
            copy._authorProfiles = (OA_AUTHORPROFILE[])_authorProfiles.Clone();
            copy._workTypeIds = (string[])_workTypeIds.Clone();
            copy._workTypes = _workTypes.Select(w => new OA_WORKTYPE { optionItem = (OA_DVROPTIONITEM[])w.optionItem?.Clone()! }).ToArray();
            return copy;
        }

        /// <summary>Stores this snapshot on the device.</summary>
        public void Transfer() { if (_device != null) _device.StoredSettings = CopyFor(_device); }

        /// <summary>Puts the device and this snapshot back to the factory state.</summary>
        public void Reset()
        {
            if (_device != null) _device.StoredSettings = new OADvrSettings();
            var factory = new OADvrSettings();
            foreach (var field in typeof(OADvrSettings).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (field.Name != nameof(_device)) field.SetValue(this, field.GetValue(factory));
        }

        public bool Advanced_AuthorList_SelectionPrompt { get; set; }
        public bool Advanced_AuthorList_SelectionPrompt_EnableFilter { get; set; }
        public bool Advanced_General_EnableRemovableMedia { get; set; }
        public bool Advanced_General_Permission_FileDelete { get; set; }
        public bool Advanced_General_Permission_MenuSet { get; set; }
        public bool Advanced_General_Permission_RewButton { get; set; }
        public bool Advanced_WorktypeList_SelectionPrompt { get; set; }
        public bool Menu_Display_LEDMode { get; set; }
        public bool Menu_General_CueReview_Sound { get; set; }
        public bool Menu_Recording_VCVAMode { get; set; }
        public string Advanced_General_SplashMessage_String { get; set; } = "";
        public oaDSSModes Advanced_Dictation_DSSMode { get; set; }
        public oaDownloadFileTypes Advanced_Dictation_DownloadFileType { get; set; }
        public oaRecordingOperations Advanced_Dictation_RecordingOperation { get; set; }
        public oaFileInformation Advanced_Display_FileInformation { get; set; }
        public oaDisplayItem Advanced_Display_UpperArea { get; set; }
        public oaDisplayItem Advanced_Display_LowerArea { get; set; }
        public oaSliderTypes Advanced_FunctionButton_SliderType { get; set; }
        public oaBeepEvents Advanced_General_BeepEventType { get; set; }
        public oaSplash Advanced_General_SplashMessage_Type { get; set; }
        public oaBrightness Menu_Display_Brightness { get; set; }
        public oaDateFormat Menu_Display_DateFormat { get; set; }
        public oaDimLightTime Menu_Display_DimLight_Time { get; set; }
        public oaLanguages Menu_Display_Language { get; set; }
        public oaLightningTime Menu_Display_LightingTime { get; set; }
        public oaTimeFormat Menu_Display_TimeFormat { get; set; }
        public oaBeepSounds Menu_General_BeepSound { get; set; }
        public oaCueReviewSpeed Menu_General_CueReview_Speed { get; set; }
        public oaMediaType Menu_General_MediaType { get; set; }
        public oaPowerSaveModes Menu_General_PowerSaveMode { get; set; }
        public oaReviewSkip Menu_General_ReviewSkip { get; set; }
        public oaUSBModes Menu_General_USBMode { get; set; }
        public oaRecordingFormats Menu_Recording_Format { get; set; }
        public oaMicrophoneMode Menu_Recording_MicrophoneMode { get; set; }
        public oaMicrophoneSensitivity Menu_Recording_MicrophoneSensitivity { get; set; }

        public OA_FOLDERPROPERTY get_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder folder) => _folders[folder];
        public void set_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder folder, OA_FOLDERPROPERTY value) => _folders[folder] = value;
        public oaDvrFunctionID get_Advanced_FunctionButton_Function(oaButtonID button, oaFunctionButtonMode mode)
            => _functions.TryGetValue((button, mode), out var function) ? function : default;
        public void set_Advanced_FunctionButton_Function(oaButtonID button, oaFunctionButtonMode mode, oaDvrFunctionID value) => _functions[(button, mode)] = value;
        public OAFunctionButtonFunctions Advanced_FunctionButton_Function => new OAFunctionButtonFunctions(this);
        public oaLEDColor this[oaLEDColorOperation operation]
        {
            get => _ledColors.TryGetValue(operation, out var color) ? color : default;
            set => _ledColors[operation] = value;
        }

        public int Advanced_AuthorList_CurrentEntryCount => Count(_authorIds);
        public int Advanced_AuthorList_ActiveEntryNo { get; set; }
        public OAIndexedProperty<int, string> Advanced_AuthorList_AuthorID => new OAIndexedProperty<int, string>(i => _authorIds[i] ?? "", (i, v) => _authorIds[i] = v);
        public OAIndexedProperty<int, OA_AUTHORPROFILE> Advanced_AuthorList_AuthorProfile => new OAIndexedProperty<int, OA_AUTHORPROFILE>(i => _authorProfiles[i], (i, v) => _authorProfiles[i] = v);

        public int Advanced_WorktypeList_EntryCount => Count(_workTypeIds);
        public int Advanced_WorktypeList_ActiveEntryNo { get; set; }
        public OAIndexedProperty<int, string> Advanced_WorktypeList_WorkTypeID => new OAIndexedProperty<int, string>(i => _workTypeIds[i] ?? "", (i, v) => _workTypeIds[i] = v);
        public OAIndexedProperty<int, OA_WORKTYPE> Advanced_WorktypeList_WorkType => new OAIndexedProperty<int, OA_WORKTYPE>(
            i => new OA_WORKTYPE { optionItem = _workTypes[i].optionItem ?? new OA_DVROPTIONITEM[10] }, (i, v) => _workTypes[i] = v);

        private static int Count(string[] ids) => ids.TakeWhile(id => !string.IsNullOrEmpty(id)).Count();
    }
}
