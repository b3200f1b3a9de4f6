/*
 * Defines the recording settings of a DPM device as a section made of configuration entries. Each
 * nested entry class gives an id, a caption and a dropdown, checkbox or input-box definition to
 * its base, then maps one typed value onto properties of IDPMDeviceSettings through a
 * WriteToDevice and ReadFromDevice pair. Several writers spread one value across the device's
 * top-level property and all four recording profiles, while their readers look at a single place.
 * The Profile entry's dropdown items carry default-value setters aimed by id at the directivity,
 * quality and sensitivity entries of this same section, so those ids must stay in step with the
 * entries yielded here.
 */
using System.Collections.Generic;
using PIA.DpmCtrlLib;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    /// <summary>
    /// Abstract base that fixes the section to SectionEnum.Recording and supplies the full entry
    /// list; concrete device sections derive from it and inherit both.
    /// </summary>
    public abstract class DpmRecordingConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Protected because the class is abstract; every derived section gets the same enum value
        /// and caption string.
        /// </summary>
        protected DpmRecordingConfigurationSection() :
            base(
                sectionEnum: SectionEnum.Recording,
                caption: "RECORDING_SECTION"
            )
        {
        }

        /// <summary>
        /// An iterator property: each enumeration runs the block again and builds fresh entry
        /// instances, so callers that enumerate twice get distinct objects. The yield order is the
        /// order consumers receive the entries. Profile comes first, ahead of the entries its
        /// default setters target.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new Profile();
                yield return new MicDirectivityInHand();
                yield return new MicDirectivityOnDesk();
                yield return new RecordingQuality();
                yield return new MicSensitivity();
                yield return new RecordNotificationBeep();
                yield return new VoiceActivation();
                yield return new RecordToASingleFile();
                yield return new IndexSpokenInstructions();
                yield return new EditMode();
                yield return new RewindJumpbackTime();
                yield return new FileCounter();
            }
        }

        /// <summary>
        /// Selects the device's active recording profile. Each of its four dropdown items also
        /// carries default setters that pair another entry's id with a value for it.
        /// </summary>
        public class Profile : PhilipsDpmConfigurationEntry<dpmRecordingProfile>
        {
            /// <summary>
            /// The dictation item is the only one built with CreateDefaultItem, so it is the
            /// default profile of this dropdown.
            /// </summary>
            public Profile():
                base(
                    id: ConfigurationEntryIds.Instance.Recording_Profile,
                    caption: "RECORDING_PROFILE",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown
                    (
                        CreateMeetingDropdownItem(),
                        CreateDictationDropdownItem(),
                        CreateSpeechRecognitionDropdownItem(),
                        CreatePersonalDropdownItem()
                    ))
            {
            }

            /// <summary>
            /// Meeting is the only profile whose setters pick omni directivity in hand and high
            /// sensitivity; together with MP3 stereo quality it is the one setup that uses omni for
            /// both positions.
            /// </summary>
            private static ValueDescriptionItem CreateMeetingDropdownItem()
            {
                return ValueDescriptionItem.Create(
                    dpmRecordingProfile.dpmRecordingProfileMeeting,
                    "RECORDING_PROFILE_MEETING",
                    new ValueDescriptionItemOptions
                    {
                        DefaultValuesSetters = new[]
                        {
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityOnDesk, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_RecordingQuality, dpmCompressionMode.dpmCompressionModeMP3_StereoDict),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicSensitivity, dpmMicrophoneSensitivity.dpmMicrophoneSensitivityHigh)
                        }
                    }
                );
            }

            /// <summary>
            /// Dictation pairs uni in hand, omni on desk, DSS QP quality and medium sensitivity;
            /// these match the defaults those target entries declare on their own.
            /// </summary>
            private static ValueDescriptionItem CreateDictationDropdownItem()
            {
                return ValueDescriptionItem.CreateDefaultItem(
                    dpmRecordingProfile.dpmRecordingProfileDictation,
                    "RECORDING_PROFILE_DICTATE",
                    new ValueDescriptionItemOptions
                    {
                        DefaultValuesSetters = new[]
                        {
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityOnDesk, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_RecordingQuality, dpmCompressionMode.dpmCompressionModeDSSQP),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicSensitivity, dpmMicrophoneSensitivity.dpmMicrophoneSensitivityMed)
                        }
                    }
                );
            }

            /// <summary>
            /// Same setters as dictation except sensitivity, which is low instead of medium; the
            /// value written to the device is dpmRecordingProfileSddict.
            /// </summary>
            private static ValueDescriptionItem CreateSpeechRecognitionDropdownItem()
            {
                return ValueDescriptionItem.Create(
                    dpmRecordingProfile.dpmRecordingProfileSddict,
                    "RECORDING_PROFILE_SPEECH_RECOGNITION",
                    new ValueDescriptionItemOptions
                    {
                        DefaultValuesSetters = new[]
                        {
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityOnDesk, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_RecordingQuality, dpmCompressionMode.dpmCompressionModeDSSQP),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicSensitivity, dpmMicrophoneSensitivity.dpmMicrophoneSensitivityLow)
                        }
                    }
                );
            }

            /// <summary>
            /// Personal mixes the dictation directivity pair with MP3 stereo quality and medium
            /// sensitivity. Across all four items the on-desk directivity is always omni.
            /// </summary>
            private static ValueDescriptionItem CreatePersonalDropdownItem()
            {
                return ValueDescriptionItem.Create(
                    dpmRecordingProfile.dpmRecordingProfilePersonal,
                    "RECORDING_PROFILE_PERSONAL",
                    new ValueDescriptionItemOptions
                    {
                        DefaultValuesSetters = new[]
                        {
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicDirectivityOnDesk, dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_RecordingQuality, dpmCompressionMode.dpmCompressionModeMP3_StereoDict),
                            DefaultValuesSetter.Create(ConfigurationEntryIds.Instance.Recording_MicSensitivity, dpmMicrophoneSensitivity.dpmMicrophoneSensitivityMed)
                        }
                    }
                );
            }

            /// <summary>
            /// Only switches which profile is active; the per-profile settings stored on the device
            /// are left untouched here.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmRecordingProfile value)
            {
                deviceSettings.ActiveRecordingProfile = value;
            }

            /// <summary>
            /// Reads back the active profile, which MicDirectivityBase also uses to choose the
            /// profile it reads from.
            /// </summary>
            protected override dpmRecordingProfile ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.ActiveRecordingProfile;
            }
        }

        /// <summary>
        /// Shared logic for the two directivity entries: subclasses supply only the id, caption,
        /// default value and the device position, while reading and writing are sealed here.
        /// </summary>
        public abstract class MicDirectivityBase : PhilipsDpmConfigurationEntry<dpmMicrophoneDirectivity>
        {
            /// <summary>
            /// The position passed to every get/set call on a profile; it selects which of the
            /// device's per-position directivity values this entry touches.
            /// </summary>
            protected abstract dpmDevicePosition Position { get; }

            /// <summary>
            /// The dropdown always offers uni then omni, and the item equal to defaultValue is
            /// flagged as default. For example, defaultValue omni gives IsDefault false on the uni
            /// item and true on the omni item.
            /// </summary>
            protected MicDirectivityBase(string id, string caption, dpmMicrophoneDirectivity defaultValue) :
                base(
                    id,
                    caption,
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni, "RECORDING_MIC_DIRECTIVITY_UNI", new ValueDescriptionItemOptions { IsDefault = defaultValue == dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni }),
                        ValueDescriptionItem.Create(dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni, "RECORDING_MIC_DIRECTIVITY_OMNI", new ValueDescriptionItemOptions { IsDefault = defaultValue == dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni })
                    )
                )
            { }

            /// <summary>
            /// Writes the same value for this position into all four recording profiles rather than
            /// only the active one. Afterwards every profile agrees, so changing the active profile
            /// later does not change what the reader returns for this position.
            /// </summary>
            protected sealed override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmMicrophoneDirectivity value)
            {
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileDictation]
                    .set_MicrophoneDirectivity(Position, value);

                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileSddict]
                    .set_MicrophoneDirectivity(Position, value);

                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfilePersonal]
                    .set_MicrophoneDirectivity(Position, value);

                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileMeeting]
                    .set_MicrophoneDirectivity(Position, value);
            }

            /// <summary>
            /// Reads only from the currently active profile, so it matches the written value only
            /// while the profiles have not diverged, for instance through settings made on the
            /// device itself.
            /// </summary>
            protected sealed override dpmMicrophoneDirectivity ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.RecordingProfile[deviceSettings.ActiveRecordingProfile].get_MicrophoneDirectivity(Position);
            }
        }

        /// <summary>
        /// Directivity used while the device is held; defaults to uni, the same value the dictation
        /// profile's setter gives it.
        /// </summary>
        public class MicDirectivityInHand : MicDirectivityBase
        {
            public MicDirectivityInHand() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand,
                    caption: "RECORDING_MIC_DIRECTIVITY_IN_HAND",
                    defaultValue: dpmMicrophoneDirectivity.dpmMicrophoneDirectivityUni
                )
            {
            }

            protected override dpmDevicePosition Position => dpmDevicePosition.dpmDevicePositionInHand;
        }

        /// <summary>
        /// Directivity used while the device lies on a desk; defaults to omni, which every
        /// profile's setter also assigns.
        /// </summary>
        public class MicDirectivityOnDesk : MicDirectivityBase
        {
            public MicDirectivityOnDesk() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_MicDirectivityOnDesk,
                    caption: "RECORDING_MIC_DIRECTIVITY_ON_DESK",
                    defaultValue: dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni
                )
            {
            }
            protected override dpmDevicePosition Position => dpmDevicePosition.dpmDevicePositionOnDesk;
        }

        /// <summary>
        /// Recording format as a dpmCompressionMode dropdown with five choices, DSS QP being the
        /// default item.
        /// </summary>
        public class RecordingQuality : PhilipsDpmConfigurationEntry<dpmCompressionMode>
        {
            public RecordingQuality() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_RecordingQuality,
                    caption: "RECORDING_QUALITY",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmCompressionMode.dpmCompressionModeDSSSP, "RECORDING_QUALITY_DSSSP"),
                        ValueDescriptionItem.CreateDefaultItem(dpmCompressionMode.dpmCompressionModeDSSQP, "RECORDING_QUALITY_DSSQP"),
                        ValueDescriptionItem.Create(dpmCompressionMode.dpmCompressionModePCM_Stereo, "RECORDING_QUALITY_PCM_STEREO"),
                        ValueDescriptionItem.Create(dpmCompressionMode.dpmCompressionModePCM_Mono, "RECORDING_QUALITY_PCM_MONO"),
                        ValueDescriptionItem.Create(dpmCompressionMode.dpmCompressionModeMP3_StereoDict, "RECORDING_QUALITY_MP3_STEREO")
                    ))
            {
            }

            /// <summary>
            /// Sets the top-level RecordingMode and then the RecordingMode of each of the four
            /// profiles, so whichever profile is active afterwards records with this value.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmCompressionMode value)
            {
                deviceSettings.RecordingMode = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileDictation].RecordingMode = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileSddict].RecordingMode = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfilePersonal].RecordingMode = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileMeeting].RecordingMode = value;
            }

            /// <summary>
            /// Reads only the top-level property, not any profile's copy, so per-profile values are
            /// not reflected when they differ.
            /// </summary>
            protected override dpmCompressionMode ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.RecordingMode;
            }
        }

        /// <summary>
        /// Microphone sensitivity dropdown with low, medium and high; medium is the default item.
        /// </summary>
        public class MicSensitivity : PhilipsDpmConfigurationEntry<dpmMicrophoneSensitivity>
        {
            public MicSensitivity() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_MicSensitivity,
                    caption: "RECORDING_MIC_SENSITIVITY",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmMicrophoneSensitivity.dpmMicrophoneSensitivityLow, "RECORDING_MIC_SENSITIVITY_LOW"),
                        ValueDescriptionItem.CreateDefaultItem(dpmMicrophoneSensitivity.dpmMicrophoneSensitivityMed, "RECORDING_MIC_SENSITIVITY_MEDIUM"),
                        ValueDescriptionItem.Create(dpmMicrophoneSensitivity.dpmMicrophoneSensitivityHigh, "RECORDING_MIC_SENSITIVITY_HIGH")
                    ))
            {
            }

            /// <summary>
            /// Same pattern as RecordingQuality: the top-level MicrophoneSensitivity first, then
            /// the copy in each of the four profiles.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmMicrophoneSensitivity value)
            {
                deviceSettings.MicrophoneSensitivity = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileDictation].MicrophoneSensitivity = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileSddict].MicrophoneSensitivity = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfilePersonal].MicrophoneSensitivity = value;
                deviceSettings.RecordingProfile[dpmRecordingProfile.dpmRecordingProfileMeeting].MicrophoneSensitivity = value;
            }

            /// <summary>
            /// Returns the top-level value only; profile copies are not consulted.
            /// </summary>
            protected override dpmMicrophoneSensitivity ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.MicrophoneSensitivity;
            }
        }

        /// <summary>
        /// Checkbox mapped one-to-one onto RecordNotify; no default argument is passed to
        /// CreateCheckbox, unlike IndexSpokenInstructions.
        /// </summary>
        public class RecordNotificationBeep : PhilipsDpmConfigurationEntry<bool>
        {
            public RecordNotificationBeep() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_RecordingBeep,
                    caption: "RECORDING_RECORDINGBEEP",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateCheckbox()
                )
            { }

            /// <summary>
            /// Writes the checkbox state straight through with no other device property touched.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.RecordNotify = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.RecordNotify;
            }
        }
        /// <summary>
        /// Checkbox mapped directly onto the device's VoiceActivation flag, in both directions.
        /// </summary>
        public class VoiceActivation : PhilipsDpmConfigurationEntry<bool>
        {
            public VoiceActivation() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_VoiceActivation,
                    caption: "RECORDING_VOICE_ACTIVATION",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateCheckbox()
                )
            { }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.VoiceActivation = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.VoiceActivation;
            }
        }
        /// <summary>
        /// Checkbox whose value is stored in the device's OneFile property; read and write use that
        /// single property.
        /// </summary>
        public class RecordToASingleFile : PhilipsDpmConfigurationEntry<bool>
        {
            public RecordToASingleFile() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_RecordToASingleFile,
                    caption: "RECORDING_RECORD_TO_A_SINGLE_FILE",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateCheckbox()
                )
            { }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.OneFile = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.OneFile;
            }
        }
        /// <summary>
        /// Checkbox backed by DLSButtonEnabled; it is the only checkbox in this section created
        /// with a default of true.
        /// </summary>
        public class IndexSpokenInstructions : PhilipsDpmConfigurationEntry<bool>
        {
            public IndexSpokenInstructions() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_IndexSpokenInstructions,
                    caption: "RECORDING_INDEX_SPOKEN_INSTRUCTIONS",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateCheckbox(defaultValue: true)
                )
            { }

            /// <summary>
            /// Enabling the entry sets DLSButtonEnabled to true, and disabling sets it to false.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.DLSButtonEnabled = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.DLSButtonEnabled;
            }
        }
        /// <summary>
        /// Edit-mode dropdown with overwrite, insert and append; overwrite is the default item.
        /// </summary>
        public class EditMode : PhilipsDpmConfigurationEntry<dpmEditMode>
        {
            public EditMode() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_EditMode,
                    caption: "RECORDING_EDIT_MODE",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(dpmEditMode.dpmEditModeOverwrite, "RECORDING_EDIT_MODE_OVERWRITE"),
                        ValueDescriptionItem.Create(dpmEditMode.dpmEditModeInsert, "RECORDING_EDIT_MODE_INSERT"),
                        ValueDescriptionItem.Create(dpmEditMode.dpmEditModeAppend, "RECORDING_EDIT_MODE_APPEND")
                    ))
            { }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmEditMode value)
            {
                deviceSettings.EditMode = value;
            }

            protected override dpmEditMode ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.EditMode;
            }
        }
        /// <summary>
        /// Integer dropdown with values 0 through 4, where 0 is the default; the captions name 0 as
        /// off and the others as one to four seconds.
        /// </summary>
        public class RewindJumpbackTime : PhilipsDpmConfigurationEntry<int>
        {
            public RewindJumpbackTime() :
                base(
                    id: ConfigurationEntryIds.Instance.Recording_RewindJumpbackTime,
                    caption: "RECORDING_REWIND_JUMPBACK_TIME",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(0, "RECORDING_REWIND_JUMPBACK_TIME_OFF"),
                        ValueDescriptionItem.Create(1, "RECORDING_REWIND_JUMPBACK_TIME_1SEC"),
                        ValueDescriptionItem.Create(2, "RECORDING_REWIND_JUMPBACK_TIME_2SEC"),
                        ValueDescriptionItem.Create(3, "RECORDING_REWIND_JUMPBACK_TIME_3SEC"),
                        ValueDescriptionItem.Create(4, "RECORDING_REWIND_JUMPBACK_TIME_4SEC")
                    ))
            { }

            /// <summary>
            /// Writes the chosen integer unchanged to SliderJumpBackTime, so choosing the 3-second
            /// item stores 3.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, int value)
            {
                deviceSettings.SliderJumpBackTime = value;
            }

            protected override int ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.SliderJumpBackTime;
            }
        }
        /// <summary>
        /// Integer file counter entered through a free input box rather than a dropdown, so no
        /// fixed list limits the value.
        /// </summary>
        public class FileCounter : PhilipsDpmConfigurationEntry<int>
        {
            /// <summary>
            /// Its id comes from the DeviceSpecific group of ConfigurationEntryIds, unlike every
            /// other entry here, and its default is given as the string "1" because input-box
            /// options hold text.
            /// </summary>
            public FileCounter() :
                base(
                    id: ConfigurationEntryIds.Instance.DeviceSpecific.Recording_FileCounter,
                    caption: "RECORDING_FILE_COUNTER",
                    valueDefinition: ConfigurationEntryValueDefinition.CreateInputBox(new ConfigurationEntryValueDefinitionOptions{DefaultValue = "1"})
                )
            {
                // Marks the entry as device-only; the base class decides what that flag restricts.
                IsForDeviceOnly = true;
            }

            /// <summary>
            /// Every write forces the counter source to manual before storing the number, so saving
            /// this entry also switches the device's counter source.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, int value)
            {
                deviceSettings.FileCounterSource = dpmFileCounterSource.dpmFileCounterSourceManual;
                deviceSettings.FileCounter = value;
            }

            /// <summary>
            /// Returns only the counter; the counter source is neither read nor reported, so a
            /// device whose source is not manual still shows just its counter value here.
            /// </summary>
            protected override int ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.FileCounter;
            }
        }
    }
}
