/*
 * Holds the string ids of the configuration entries as readonly instance fields reached through
 * one shared instance. Each id is made at compile time from its field's own name: by nameof for
 * the outer fields, or by a CallerMemberName helper that adds a prefix for the nested
 * device-specific set. Since the strings come from names, renaming a field changes the id it
 * yields. Anything that stores or compares entry ids as plain strings would then no longer match.
 */
using System.Runtime.CompilerServices;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class ConfigurationEntryIds
    {
        /// <summary>
        /// The ids are instance fields, not constants, so callers read them through this object.
        /// For example, Instance.Device_Beep yields "Device_Beep".
        /// </summary>
        public static readonly ConfigurationEntryIds Instance = new();

        #region device specific

        /// <summary>
        /// Ids here carry the "DeviceSpecific_" prefix, which keeps them apart from the unprefixed
        /// outer ids even where the rest of the text looks alike. Recording_FileCounter, beside the
        /// outer Recording_ fields, is one such case.
        /// </summary>
        public class DeviceSpecificConfigurationEntryIds
        {
            /// <summary>
            /// nameof resolves to the outer field DeviceSpecific, so the prefix is
            /// "DeviceSpecific_". Renaming that outer field changes every id in this nested class.
            /// </summary>
            private const string Prefix = nameof(DeviceSpecific) + "_";
            /// <summary>
            /// When called with no argument from a field initializer, CallerMemberName supplies the
            /// name of the field being initialized. So Device_Format below becomes
            /// "DeviceSpecific_Device_Format".
            /// </summary>
            private static string GetName([CallerMemberName] string name = "") => Prefix + name;


            /// <summary>
            /// Each initializer here must call GetName() with no argument; passing a string would
            /// replace the field name in the resulting id.
            /// </summary>
            public readonly string Device_Format = GetName();
            public readonly string Device_Reset = GetName();

            public readonly string Device_InventoryNumber = GetName();

            /// <summary>
            /// This yields "DeviceSpecific_Recording_FileCounter", not "Recording_FileCounter".
            /// Code matching entry ids must use this field rather than the text of its name.
            /// </summary>
            public readonly string Recording_FileCounter = GetName();
        }
        #endregion

        /// <summary>
        /// One nested instance is created with each outer instance. For example,
        /// Instance.DeviceSpecific.Device_Reset gives "DeviceSpecific_Device_Reset".
        /// </summary>
        public readonly DeviceSpecificConfigurationEntryIds DeviceSpecific = new();

        #region generated

        // recording
        public readonly string Recording_MicDirectivityInHand = nameof(Recording_MicDirectivityInHand);
        /// <summary>
        /// Every field from here on holds exactly its own name through nameof. For example,
        /// Recording_MicDirectivityOnDesk holds "Recording_MicDirectivityOnDesk". The compiler
        /// rejects duplicate field names, so these ids cannot repeat within the class.
        /// </summary>
        public readonly string Recording_MicDirectivityOnDesk = nameof(Recording_MicDirectivityOnDesk);
        public readonly string Recording_Profile = nameof(Recording_Profile);
        public readonly string Recording_RecordingFormat = nameof(Recording_RecordingFormat);
        public readonly string Recording_RecordingQuality = nameof(Recording_RecordingQuality);
        public readonly string Recording_MicSensitivity = nameof(Recording_MicSensitivity);
        public readonly string Recording_VCVAMode = nameof(Recording_VCVAMode);
        public readonly string Recording_RewindAudioOutput = nameof(Recording_RewindAudioOutput);
        public readonly string Recording_LED = nameof(Recording_LED);
        public readonly string Recording_LEDColor_Record_Overwrite = nameof(Recording_LEDColor_Record_Overwrite);
        public readonly string Recording_LEDColor_Record_Insert = nameof(Recording_LEDColor_Record_Insert);
        public readonly string Recording_LEDColor_Playback = nameof(Recording_LEDColor_Playback);
        public readonly string Recording_RecordingBeep = nameof(Recording_RecordingBeep);
        public readonly string Recording_VoiceActivation = nameof(Recording_VoiceActivation);
        public readonly string Recording_RecordToASingleFile = nameof(Recording_RecordToASingleFile);
        public readonly string Recording_IndexSpokenInstructions = nameof(Recording_IndexSpokenInstructions);
        public readonly string Recording_EditMode = nameof(Recording_EditMode);
        public readonly string Recording_RewindJumpbackTime = nameof(Recording_RewindJumpbackTime);
        public readonly string Recording_RewindSpeed = nameof(Recording_RewindSpeed);
        /// <summary>
        /// The group headings are plain comments and play no part in the id text; these ids start
        /// with Recording_ only because the field names do.
        /// </summary>
        public readonly string Recording_DssFormat = nameof(Recording_DssFormat);
        public readonly string Recording_MicMode = nameof(Recording_MicMode);

        // device
        public readonly string Device_Beep = nameof(Device_Beep);
        /// <summary>
        /// Device_ ids appear both in this group and in the unheaded block further down. They share
        /// a prefix and differ only by the rest of the name.
        /// </summary>
        public readonly string Device_AcousticFeedback = nameof(Device_AcousticFeedback);
        public readonly string Device_UsbAudio = nameof(Device_UsbAudio);
        public readonly string Device_NoiseReduction = nameof(Device_NoiseReduction);
        public readonly string Device_SyncComputerTime = nameof(Device_SyncComputerTime);
        public readonly string Device_HandsFreeMode = nameof(Device_HandsFreeMode);
        public readonly string Device_DownloadFiles = nameof(Device_DownloadFiles);
        public readonly string Device_DownloadFilesFromSpecificAuthor = nameof(Device_DownloadFilesFromSpecificAuthor);
        public readonly string Device_DeleteFilesAfterDownload = nameof(Device_DeleteFilesAfterDownload);

        // security
        public readonly string Security_ProtectDeviceConfiguration = nameof(Security_ProtectDeviceConfiguration);
        /// <summary>
        /// These security ids begin with Security_, and this prefix is used by no other group.
        /// </summary>
        public readonly string Security_PreventFileChanges = nameof(Security_PreventFileChanges);
        public readonly string Security_FilterJobsByAuthor = nameof(Security_FilterJobsByAuthor);

        // keywords
        public readonly string Keyword_Keyword1DisplayName = nameof(Keyword_Keyword1DisplayName);
        /// <summary>
        /// These are the display-name ids for keywords 1 to 4. The digit is part of the string,
        /// e.g. "Keyword_Keyword3DisplayName".
        /// </summary>
        public readonly string Keyword_Keyword2DisplayName = nameof(Keyword_Keyword2DisplayName);
        public readonly string Keyword_Keyword3DisplayName = nameof(Keyword_Keyword3DisplayName);
        public readonly string Keyword_Keyword4DisplayName = nameof(Keyword_Keyword4DisplayName);
        /// <summary>
        /// These are the matching Mandatory ids for the same four keywords, one per keyword number.
        /// </summary>
        public readonly string Keyword_Keyword1Mandatory = nameof(Keyword_Keyword1Mandatory);
        public readonly string Keyword_Keyword2Mandatory = nameof(Keyword_Keyword2Mandatory);
        public readonly string Keyword_Keyword3Mandatory = nameof(Keyword_Keyword3Mandatory);
        public readonly string Keyword_Keyword4Mandatory = nameof(Keyword_Keyword4Mandatory);
        /// <summary>
        /// These remaining keyword ids have no keyword number in them; they are single entries for
        /// the whole keyword group.
        /// </summary>
        public readonly string Keyword_ObligatoryKeywordSelection = nameof(Keyword_ObligatoryKeywordSelection);
        public readonly string Keyword_SelectAuthorAtPowerOn = nameof(Keyword_SelectAuthorAtPowerOn);
        public readonly string Keyword_SelectJobTypeOnNewRecordings = nameof(Keyword_SelectJobTypeOnNewRecordings);
        public readonly string Keyword_ForceUpdateOfKeywordDisplayNames = nameof(Keyword_ForceUpdateOfKeywordDisplayNames);

        // smart buttons
        public readonly string Buttons_SlideSwitch = nameof(Buttons_SlideSwitch);
        /// <summary>
        /// Button ids join the button and a state with underscores. SmartButton1 to 3 each have
        /// StopNewEmptyFile, Stop, Record, RecordStandby and Playback, which gives fifteen ids.
        /// </summary>
        public readonly string Buttons_SmartButton1_StopNewEmptyFile = nameof(Buttons_SmartButton1_StopNewEmptyFile);
        public readonly string Buttons_SmartButton1_Stop = nameof(Buttons_SmartButton1_Stop);
        public readonly string Buttons_SmartButton1_Record = nameof(Buttons_SmartButton1_Record);
        public readonly string Buttons_SmartButton1_RecordStandby = nameof(Buttons_SmartButton1_RecordStandby);
        public readonly string Buttons_SmartButton1_Playback = nameof(Buttons_SmartButton1_Playback);
        public readonly string Buttons_SmartButton2_StopNewEmptyFile = nameof(Buttons_SmartButton2_StopNewEmptyFile);
        public readonly string Buttons_SmartButton2_Stop = nameof(Buttons_SmartButton2_Stop);
        public readonly string Buttons_SmartButton2_Record = nameof(Buttons_SmartButton2_Record);
        public readonly string Buttons_SmartButton2_RecordStandby = nameof(Buttons_SmartButton2_RecordStandby);
        public readonly string Buttons_SmartButton2_Playback = nameof(Buttons_SmartButton2_Playback);
        public readonly string Buttons_SmartButton3_StopNewEmptyFile = nameof(Buttons_SmartButton3_StopNewEmptyFile);
        public readonly string Buttons_SmartButton3_Stop = nameof(Buttons_SmartButton3_Stop);
        public readonly string Buttons_SmartButton3_Record = nameof(Buttons_SmartButton3_Record);
        public readonly string Buttons_SmartButton3_RecordStandby = nameof(Buttons_SmartButton3_RecordStandby);
        public readonly string Buttons_SmartButton3_Playback = nameof(Buttons_SmartButton3_Playback);
        /// <summary>
        /// F1 to F3 have List where the smart buttons have RecordStandby: StopNewEmptyFile, Stop,
        /// List, Record and Playback, another fifteen ids.
        /// </summary>
        public readonly string Buttons_F1Button_StopNewEmptyFile = nameof(Buttons_F1Button_StopNewEmptyFile);
        public readonly string Buttons_F1Button_Stop = nameof(Buttons_F1Button_Stop);
        public readonly string Buttons_F1Button_List = nameof(Buttons_F1Button_List);
        public readonly string Buttons_F1Button_Record = nameof(Buttons_F1Button_Record);
        public readonly string Buttons_F1Button_Playback = nameof(Buttons_F1Button_Playback);
        public readonly string Buttons_F2Button_StopNewEmptyFile = nameof(Buttons_F2Button_StopNewEmptyFile);
        public readonly string Buttons_F2Button_Stop = nameof(Buttons_F2Button_Stop);
        public readonly string Buttons_F2Button_List = nameof(Buttons_F2Button_List);
        public readonly string Buttons_F2Button_Record = nameof(Buttons_F2Button_Record);
        public readonly string Buttons_F2Button_Playback = nameof(Buttons_F2Button_Playback);
        public readonly string Buttons_F3Button_StopNewEmptyFile = nameof(Buttons_F3Button_StopNewEmptyFile);
        public readonly string Buttons_F3Button_Stop = nameof(Buttons_F3Button_Stop);
        public readonly string Buttons_F3Button_List = nameof(Buttons_F3Button_List);
        public readonly string Buttons_F3Button_Record = nameof(Buttons_F3Button_Record);
        public readonly string Buttons_F3Button_Playback = nameof(Buttons_F3Button_Playback);
        /// <summary>
        /// The remaining buttons get one id each, with no state suffix.
        /// </summary>
        public readonly string Buttons_EOL_Button = nameof(Buttons_EOL_Button);
        public readonly string Buttons_Plus_Button = nameof(Buttons_Plus_Button);
        public readonly string Buttons_Minus_Button = nameof(Buttons_Minus_Button);
        public readonly string Buttons_Erase_Button = nameof(Buttons_Erase_Button);
        public readonly string Buttons_Menu_Button = nameof(Buttons_Menu_Button);
        public readonly string Buttons_Rewind_Button = nameof(Buttons_Rewind_Button);

        // display
        public readonly string Display_Backlight = nameof(Display_Backlight);
        public readonly string Display_TimeFormat = nameof(Display_TimeFormat);
        public readonly string Display_Appearance = nameof(Display_Appearance);
        /// <summary>
        /// Display_Line1 to Display_Line4 are four separate ids, one per line number, not one id
        /// with an index.
        /// </summary>
        public readonly string Display_Line1 = nameof(Display_Line1);
        public readonly string Display_Line2 = nameof(Display_Line2);
        public readonly string Display_Line3 = nameof(Display_Line3);
        public readonly string Display_Line4 = nameof(Display_Line4);
        public readonly string Display_LightingTime = nameof(Display_LightingTime);
        public readonly string Display_DimLightTime = nameof(Display_DimLightTime);
        public readonly string Display_Brightness = nameof(Display_Brightness);
        public readonly string Display_DateFormat = nameof(Display_DateFormat);
        public readonly string Display_Languages = nameof(Display_Languages);
        /// <summary>
        /// There are three JobInformation ids, distinguished only by the area suffix: UpperArea,
        /// LowerArea and ListView.
        /// </summary>
        public readonly string Display_JobInformation_UpperArea = nameof(Display_JobInformation_UpperArea);
        public readonly string Display_JobInformation_LowerArea = nameof(Display_JobInformation_LowerArea);
        public readonly string Display_JobInformation_ListView = nameof(Display_JobInformation_ListView);
        public readonly string Display_WelcomeMessageType = nameof(Display_WelcomeMessageType);
        public readonly string Display_WelcomeMessageText = nameof(Display_WelcomeMessageText);

        // Barcodes
        public readonly string Keyword_Keyword1Barcode = nameof(Keyword_Keyword1Barcode);
        /// <summary>
        /// These are headed Barcodes but named with the Keyword_ prefix, so their ids start with
        /// "Keyword_", e.g. "Keyword_Keyword2Barcode". Any grouping by prefix puts them with the
        /// keyword ids.
        /// </summary>
        public readonly string Keyword_Keyword2Barcode = nameof(Keyword_Keyword2Barcode);
        public readonly string Keyword_Keyword3Barcode = nameof(Keyword_Keyword3Barcode);
        public readonly string Keyword_Keyword4Barcode = nameof(Keyword_Keyword4Barcode);


        /// <summary>
        /// These sit under no heading but use the same Device_ prefix as the device group above.
        /// </summary>
        public readonly string Device_PowerSave = nameof(Device_PowerSave);
        public readonly string Device_UsbClass = nameof(Device_UsbClass);
        public readonly string Device_SdCardSlot = nameof(Device_SdCardSlot);
        public readonly string Device_DefaultMemory = nameof(Device_DefaultMemory);
        public readonly string Device_Error = nameof(Device_Error);
        public readonly string Device_Notification = nameof(Device_Notification);
        public readonly string Device_PreEnd = nameof(Device_PreEnd);
        public readonly string Device_ButtonOperation = nameof(Device_ButtonOperation);
        public readonly string Device_RecordingStartStop = nameof(Device_RecordingStartStop);
        /// <summary>
        /// The folder ids repeat one pattern for letters A to G: Enabled, then Name, then
        /// SpeechRecognition. That makes 21 ids in three blocks of seven.
        /// </summary>
        public readonly string Device_FolderAEnabled = nameof(Device_FolderAEnabled);
        public readonly string Device_FolderBEnabled = nameof(Device_FolderBEnabled);
        public readonly string Device_FolderCEnabled = nameof(Device_FolderCEnabled);
        public readonly string Device_FolderDEnabled = nameof(Device_FolderDEnabled);
        public readonly string Device_FolderEEnabled = nameof(Device_FolderEEnabled);
        public readonly string Device_FolderFEnabled = nameof(Device_FolderFEnabled);
        public readonly string Device_FolderGEnabled = nameof(Device_FolderGEnabled);
        public readonly string Device_FolderAName = nameof(Device_FolderAName);
        public readonly string Device_FolderBName = nameof(Device_FolderBName);
        public readonly string Device_FolderCName = nameof(Device_FolderCName);
        public readonly string Device_FolderDName = nameof(Device_FolderDName);
        public readonly string Device_FolderEName = nameof(Device_FolderEName);
        public readonly string Device_FolderFName = nameof(Device_FolderFName);
        public readonly string Device_FolderGName = nameof(Device_FolderGName);
        public readonly string Device_FolderASpeechRecognition = nameof(Device_FolderASpeechRecognition);
        public readonly string Device_FolderBSpeechRecognition = nameof(Device_FolderBSpeechRecognition);
        public readonly string Device_FolderCSpeechRecognition = nameof(Device_FolderCSpeechRecognition);
        public readonly string Device_FolderDSpeechRecognition = nameof(Device_FolderDSpeechRecognition);
        public readonly string Device_FolderESpeechRecognition = nameof(Device_FolderESpeechRecognition);
        public readonly string Device_FolderFSpeechRecognition = nameof(Device_FolderFSpeechRecognition);
        public readonly string Device_FolderGSpeechRecognition = nameof(Device_FolderGSpeechRecognition);

        #endregion
    }
}
