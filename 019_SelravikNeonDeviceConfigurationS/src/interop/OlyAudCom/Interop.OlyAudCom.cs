/*
 * Declares managed counterparts of OlyAudCom COM types: a packed folder-property struct that uses
 * several of the enumerations below, and the enumerations themselves. Their numeric values and the
 * struct's field order and widths are what cross the interop boundary, so member order alone
 * carries no meaning.
 */
namespace interop.OlyAudCom
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Security;

    /// <summary>
    /// Sequential layout with Pack=1 places fields in declaration order with no padding, so
    /// reordering a field or changing its type shifts every later offset; for example the one-byte
    /// assignedWorktype is immediately followed by the two-byte autoLock.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
    public struct OA_FOLDERPROPERTY
    {
        
        public short enable;
        
        public oaLock propertyLock;
        
        /// <summary>
        /// Marshalled as a BSTR, a pointer to a length-prefixed COM string rather than inline
        /// characters; password is marshalled the same way.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string name;
        
        public byte assignedWorktype;
        
        public short autoLock;
        
        public short encryption;
        
        public oaEncryptionLevels level;
        
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string password;
        
        public oaFolderVoiceRecognition voiceRecognition;
    }

    #region OA enamuration definitions
    
    /// <summary>
    /// Each member is a distinct power of two from 1 to 32, so events can be combined with bitwise
    /// OR, e.g. ERROR | BUTTON_OPERATION gives 5; without a Flags attribute, ToString on that
    /// combination returns "5".
    /// </summary>
    public enum oaBeepEvents
    {
        
        OA_BEEPEVENTS_ERROR = 1,
        
        OA_BEEPEVENTS_PRE_END = 2,
        
        OA_BEEPEVENTS_BUTTON_OPERATION = 4,
        
        OA_BEEPEVENTS_TIME_NOTIFICATION = 8,
        
        OA_BEEPEVENTS_NOTIFICATION = 16,

        OA_BEEPEVENTS_RECORDING_START_STOP = 32
    }

    public enum oaBeepSounds
    {
        
        OA_BEEPSOUND_OFF = 1,
        
        OA_BEEPSOUND_ON = 2,
        
        OA_BEEPSOUND_VOLUME1 = 4,
        
        OA_BEEPSOUND_VOLUME2 = 8,
        
        OA_BEEPSOUND_VOLUME3 = 16
    }
    
    /// <summary>
    /// Zero is DARKEST, so a default value reads as the darkest setting, not as unsupported.
    /// </summary>
    public enum oaBrightness
    {
        
        OA_BRIGHTNESS_DARKEST = 0,
        
        OA_BRIGHTNESS_STANDARD = 1,
        
        OA_BRIGHTNESS_BRIGHTEST = 2,
        
        OA_BRIGHTNESS_UNSUPPORTED = 250
    }

    /// <summary>
    /// Values are interleaved rather than in declaration order, e.g. FUNC_C is 20, between FS_FF
    /// (19) and MOUSE_L (21).
    /// </summary>
    public enum oaButtonID
    {
        
        OA_BUTTONID_STOP = 1,
        
        OA_BUTTONID_PLAY = 2,
        
        OA_BUTTONID_REW = 3,
        
        OA_BUTTONID_FF = 4,
        
        OA_BUTTONID_REC = 5,
        
        OA_BUTTONID_ERASE = 6,
        
        OA_BUTTONID_INDEX = 7,
        
        OA_BUTTONID_MENU = 8,
        
        OA_BUTTONID_FOLDER = 9,
        
        OA_BUTTONID_DISPLAY = 10,
        
        OA_BUTTONID_NEW = 11,
        
        OA_BUTTONID_REV = 12,
        
        OA_BUTTONID_VOLUMEDOWN = 13,
        
        OA_BUTTONID_VOLUMEUP = 14,
        
        OA_BUTTONID_FUNC_A = 15,
        
        OA_BUTTONID_FUNC_B = 16,
        
        OA_BUTTONID_FUNC_C = 20,
        
        OA_BUTTONID_FUNC_D = 23,
        
        OA_BUTTONID_FUNC_E = 24,
        
        OA_BUTTONID_FUNC_F = 27,
        
        OA_BUTTONID_FUNC_G = 28,
        
        OA_BUTTONID_FUNC_H = 29,
        
        OA_BUTTONID_INSERT = 25,
        
        OA_BUTTONID_FS_REW = 17,
        
        OA_BUTTONID_FS_LISTEN = 18,
        
        OA_BUTTONID_FS_FF = 19,
        
        OA_BUTTONID_FS_TOP = 26,
        
        OA_BUTTONID_MOUSE_L = 21,
        
        OA_BUTTONID_MOUSE_R = 22,
        
        OA_BUTTONID_MOUSE_C = 30
    }

    public enum oaCueReviewSpeed
    {
        
        OA_CUEREV_SPEED_SLOWEST = 1,
        
        OA_CUEREV_SPEED_SLOW = 2,
        
        OA_CUEREV_SPEED_STANDARD = 3,
        
        OA_CUEREV_SPEED_FAST = 4,
        
        OA_CUEREV_SPEED_FASTEST = 5,
        
        OA_CUEREV_SPEED_UNSUPPORTED = 250
    }

    /// <summary>
    /// No member is zero, so default(oaDSSModes) has no name; this also holds for the beep, button
    /// and cue-review enums.
    /// </summary>
    public enum oaDSSModes
    {
        
        OA_DSS_MODES_DSS = 1,
        
        OA_DSS_MODES_DSS_PRO = 2
    }

    public enum oaDateFormat
    {
        
        OA_DATEFORMAT_YMD = 0,
        
        OA_DATEFORMAT_MDY = 1,
        
        OA_DATEFORMAT_DMY = 2,
        
        OA_DATEFORMAT_UNSUPPORTED = 250
    }

    #endregion
}
