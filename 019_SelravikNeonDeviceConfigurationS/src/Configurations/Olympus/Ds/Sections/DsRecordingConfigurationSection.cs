/*
 * Defines the recording section of the DS device configuration as a fixed list of entries. Each
 * entry pairs a dropdown, checkbox or input-box definition with a read and a write against the
 * device settings object. Most entries copy one property of OADvrSettings. The LED colour entries
 * index OADvrSettings by an operation code, and the file counter uses OADvrDevice instead.
 * Recording quality and DSS format are coupled: each entry's write can change the other's device
 * property and stashes the displaced value in SettingsCache, and each read returns that cached
 * value ahead of the device one. Because of this shared state, the result of writing both can
 * depend on which is written first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    /// <summary>
    /// Abstract base for the recording section. It declares no abstract members of its own, so a
    /// concrete subclass only has to exist to receive the entry list below.
    /// </summary>
    public abstract class DsRecordingConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Fixes the section kind to Recording and its caption key, so subclasses pass nothing.
        /// </summary>
        protected DsRecordingConfigurationSection() : base(SectionEnum.Recording, "RECORDING_SECTION")
        {
        }

        /// <summary>
        /// An iterator, so every enumeration constructs a fresh set of fifteen entry objects and no
        /// entry instance is shared between passes. Callers that need the same instances must keep
        /// the result of one pass. The yield order here is the order consumers see.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new RecordingFormat();
                yield return new RecordingQuality();
                yield return new DssFormat();
                yield return new MicMode();
                yield return new MicSensitivity();
                yield return new VcvaMode();
                yield return new EditMode();
                yield return new RewindAudioOutput();
                yield return new RewindSpeed();
                yield return new RewindJumpbackTime();
                yield return new Led();
                yield return new RecordOverwriteLedColor();
                yield return new RecordInsertLedColor();
                yield return new PlaybackLedColor();
                yield return new FileCounter();
            }
        }

        /// <summary>
        /// Coarse format family offered to the user. The device stores finer format codes, which
        /// RecordingFormat.ReadFromDevice folds into these three values, and RecordingQuality's
        /// hidden-item setters refer to these values.
        /// </summary>
        private enum RecordingFormatEnum
        {
            Dss,
            Pcm,
            Mp3
        }

        /// <summary>
        /// Family-level view of the same device property that RecordingQuality reads at full
        /// detail; DSS is the default item.
        /// </summary>
        private class RecordingFormat :
            OlympusDsConfigurationEntry<RecordingFormatEnum>
        {
            public RecordingFormat()
                : base(ConfigurationEntryIds.Instance.Recording_RecordingFormat,
                       "RECORDING_FORMAT",
                       ConfigurationEntryValueDefinition.CreateDropdown(
                           ValueDescriptionItem.CreateDefaultItem(RecordingFormatEnum.Dss,
                                                                  "RECORDING_FORMAT_DSS"),
                           ValueDescriptionItem.Create(RecordingFormatEnum.Pcm,
                                                       "RECORDING_FORMAT_PCM"),
                           ValueDescriptionItem.Create(RecordingFormatEnum.Mp3,
                                                       "RECORDING_FORMAT_MP3")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, RecordingFormatEnum value)
            {
            }

            /// <summary>
            /// Collapses each device format code into its family by a plain switch. For example,
            /// OA_RECORDING_FORMATS_MP3_192 reads as Mp3, DSS_LP as Dss and PCM_S as Pcm.
            /// </summary>
            protected override RecordingFormatEnum ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                switch (deviceSettings.OADvrSettings.Menu_Recording_Format)
                {
                    case oaRecordingFormats.OA_RECORDING_FORMATS_DSS_LP:
                        return RecordingFormatEnum.Dss;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_DSS_SP:
                        return RecordingFormatEnum.Dss;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP:
                        return RecordingFormatEnum.Dss;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_PCM_M:
                        return RecordingFormatEnum.Pcm;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_PCM_S:
                        return RecordingFormatEnum.Pcm;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_MP3_128:
                        return RecordingFormatEnum.Mp3;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_MP3_192:
                        return RecordingFormatEnum.Mp3;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_MP3_256:
                        return RecordingFormatEnum.Mp3;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_MP3_320:
                        return RecordingFormatEnum.Mp3;
                    case oaRecordingFormats.OA_RECORDING_FORMATS_MP3_64_M:
                        return RecordingFormatEnum.Mp3;
                    // Any device code not listed above throws ArgumentOutOfRangeException. Its
                    // parameter name is just "Menu_Recording_Format", because nameof yields only
                    // the last identifier of the member chain.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(deviceSettings.OADvrSettings.Menu_Recording_Format),
                                                              deviceSettings.OADvrSettings.Menu_Recording_Format,
                                                              "value not recognized");
                }
            }
        }

        /// <summary>
        /// Quality is stored as the full device format code, so this entry and RecordingFormat read
        /// one device property at different granularity. Only six codes are offered as items; a
        /// device holding DSS_LP, MP3_192, MP3_256 or MP3_320 still reads back that code. Every
        /// item carries hidden-item setters tied to other entries, and DSS QP is the default.
        /// </summary>
        private class RecordingQuality :
            OlympusDsConfigurationEntry<oaRecordingFormats>
        {
            /// <summary>
            /// Items with one setter use the IsHiddenSetter option, while the QP item uses
            /// IsHiddenSetters for the array of two built by GetIsHiddenSettersForDssQp.
            /// </summary>
            public RecordingQuality()
                : base(
                    ConfigurationEntryIds.Instance.Recording_RecordingQuality,
                    "RECORDING_QUALITY",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(oaRecordingFormats.OA_RECORDING_FORMATS_DSS_SP,
                                                    "RECORDING_QUALITY_DSSSP",
                                                    new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForDssSp() }),
                        ValueDescriptionItem.CreateDefaultItem(oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP,
                                                               "RECORDING_QUALITY_DSSQP",
                                                               new ValueDescriptionItemOptions() { IsHiddenSetters = GetIsHiddenSettersForDssQp() }),
                        ValueDescriptionItem.Create(oaRecordingFormats.OA_RECORDING_FORMATS_PCM_M,
                                                    "RECORDING_QUALITY_MONO",
                                                    new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForPcm() }),
                        ValueDescriptionItem.Create(oaRecordingFormats.OA_RECORDING_FORMATS_PCM_S,
                                                    "RECORDING_QUALITY_STEREO",
                                                    new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForPcm() }),
                        ValueDescriptionItem.Create(oaRecordingFormats.OA_RECORDING_FORMATS_MP3_64_M,
                                                    "RECORDING_QUALITY_64_MONO",
                                                    new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForMp3() }),
                        ValueDescriptionItem.Create(oaRecordingFormats.OA_RECORDING_FORMATS_MP3_128,
                                                    "RECORDING_QUALITY_128_STEREO",
                                                    new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForMp3() })))
            {
            }

            /// <summary>
            /// Setter for the DSS SP item, built from the RecordingFormat entry id, the two non-DSS
            /// families and the DSS QP code. The PCM and MP3 setters below have the same shape:
            /// each lists the two families other than its own and names a code from its own family
            /// (PCM_M and MP3_64_M).
            /// </summary>
            private static IsHiddenSetter GetIsHiddenSetterForDssSp()
            {
                return IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_RecordingFormat,
                                                            new[] { RecordingFormatEnum.Pcm, RecordingFormatEnum.Mp3 },
                                                            oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP);
            }

            /// <summary>
            /// DSS QP gets two setters. The first is the same format-family setter as DSS SP. The
            /// second is bound to the DssFormat entry with the classic DSS mode and the QP code, so
            /// this item is tied to both the format family and the DSS format.
            /// </summary>
            private static IsHiddenSetter[] GetIsHiddenSettersForDssQp()
            {
                var setters = new List<IsHiddenSetter>();

                setters.Add(GetIsHiddenSetterForDssSp());

                setters.Add(IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_DssFormat,
                                                                 oaDSSModes.OA_DSS_MODES_DSS,
                                                                 oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP));

                return setters.ToArray();
            }

            private static IsHiddenSetter GetIsHiddenSetterForPcm()
            {
                return IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_RecordingFormat,
                                                            new[] { RecordingFormatEnum.Dss, RecordingFormatEnum.Mp3 },
                                                            oaRecordingFormats.OA_RECORDING_FORMATS_PCM_M);
            }

            private static IsHiddenSetter GetIsHiddenSetterForMp3()
            {
                return IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_RecordingFormat,
                                                            new[] { RecordingFormatEnum.Dss, RecordingFormatEnum.Pcm },
                                                            oaRecordingFormats.OA_RECORDING_FORMATS_MP3_64_M);
            }

            /// <summary>
            /// When QP is chosen while the device is in classic DSS mode, the classic mode is first
            /// saved to SettingsCache.DssFormat, then the device is switched to DSS Pro, and only
            /// then is the format written. Example: mode classic, write QP gives cache DssFormat =
            /// classic, device mode = Pro and device format = QP. DssFormat.ReadFromDevice prefers
            /// the cache, so the DSS format entry still reports classic.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaRecordingFormats value)
            {
                if (value == oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP &&
                    deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode == oaDSSModes.OA_DSS_MODES_DSS)
                {
                    deviceSettings.SettingsCache.DssFormat = oaDSSModes.OA_DSS_MODES_DSS;
                    deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode = oaDSSModes.OA_DSS_MODES_DSS_PRO;
                }

                // For any other value, or for QP with the device already in Pro mode, this
                // assignment is the only effect and SettingsCache is left as it was.
                deviceSettings.OADvrSettings.Menu_Recording_Format = value;
            }

            /// <summary>
            /// A value cached by DssFormat.WriteToDevice wins over the device property. Example:
            /// after classic DSS was written while the device held QP, the device holds SP but this
            /// still returns QP.
            /// </summary>
            protected override oaRecordingFormats ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.SettingsCache.RecordingFormat
                                     ?? deviceSettings.OADvrSettings.Menu_Recording_Format;
            }
        }

        /// <summary>
        /// Offers DSS Pro (the default) or classic DSS. Writing classic also changes the recording
        /// format and the record-mode function buttons. It stashes their previous values in
        /// SettingsCache, so RecordingQuality can still report the replaced format.
        /// </summary>
        private class DssFormat :
            OlympusDsConfigurationEntry<oaDSSModes>
        {
            public DssFormat()
                : base(ConfigurationEntryIds.Instance.Recording_DssFormat,
                       "DSS_FORMAT",
                       ConfigurationEntryValueDefinition.CreateDropdown(
                           ValueDescriptionItem.CreateDefaultItem(oaDSSModes.OA_DSS_MODES_DSS_PRO,
                                                                  "DSS_FORMAT_PRO"),
                           ValueDescriptionItem.Create(oaDSSModes.OA_DSS_MODES_DSS,
                                                       "DSS_FORMAT_CLASSIC")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDSSModes value)
            {
                // Only the classic mode triggers adjustments; writing DSS Pro goes straight to the
                // cache reset and the final mode assignment.
                if (value == oaDSSModes.OA_DSS_MODES_DSS)
                {
                    // QP is replaced by SP on the device, and QP is cached first so
                    // RecordingQuality.ReadFromDevice keeps returning QP. SP and every other
                    // format are left unchanged.
                    if (deviceSettings.OADvrSettings.Menu_Recording_Format == oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP)
                    {
                        deviceSettings.SettingsCache.RecordingFormat = oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP;

                        deviceSettings.OADvrSettings.Menu_Recording_Format = oaRecordingFormats.OA_RECORDING_FORMATS_DSS_SP;
                    }

                    // Checks function buttons A, B and C in record mode. Any button mapped to the
                    // verbal function has that mapping saved to SettingsCache and is then set to
                    // disabled, and buttons with any other function are untouched. Example: A
                    // verbal, B and C something else, so only A is cached and disabled.
                    foreach (var button in new[] { oaButtonID.OA_BUTTONID_FUNC_A, oaButtonID.OA_BUTTONID_FUNC_B, oaButtonID.OA_BUTTONID_FUNC_C })
                    {
                        if (GetRecordButton(deviceSettings, button) == oaDvrFunctionID.OA_DVR_FUNCID_VERBAL)
                        {
                            deviceSettings.SettingsCache.SetRecordButton(button, oaDvrFunctionID.OA_DVR_FUNCID_VERBAL);

                            SetRecordButton(deviceSettings, button, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE);
                        }
                    }
                }

                // Written last, after the format and the buttons have been adjusted to suit
                // classic DSS. An explicit choice replaces any cached mode.
                deviceSettings.SettingsCache.DssFormat = null;
                deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode = value;
            }

            /// <summary>
            /// The classic mode cached by RecordingQuality.WriteToDevice takes precedence, so after
            /// QP forced the device to Pro this still reads classic. DssFormat's own write resets
            /// that cache to null.
            /// </summary>
            protected override oaDSSModes ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.SettingsCache.DssFormat
                                     ?? deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode;
            }

            /// <summary>
            /// The function table is indexed by button and button mode. Both helpers fix the mode
            /// to record, so mappings for other modes are never read or changed here.
            /// </summary>
            private static oaDvrFunctionID GetRecordButton(OlympusDsDeviceSettings deviceSettings, oaButtonID button)
            {
                return deviceSettings.OADvrSettings.Advanced_FunctionButton_Function[button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_REC];
            }

            private static void SetRecordButton(OlympusDsDeviceSettings deviceSettings, oaButtonID button, oaDvrFunctionID value)
            {
                deviceSettings.OADvrSettings.Advanced_FunctionButton_Function[button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_REC] = value;
            }
        }

        /// <summary>
        /// Maps directly to Menu_Recording_MicrophoneMode. Its entry id is what MicSensitivity's
        /// hidden-item setters refer to.
        /// </summary>
        private class MicMode :
            OlympusDsConfigurationEntry<oaMicrophoneMode>
        {
            public MicMode()
                : base(ConfigurationEntryIds.Instance.Recording_MicMode,
                       "MICROPHONE_MODE",
                       ConfigurationEntryValueDefinition.CreateDropdown(
                           ValueDescriptionItem.CreateDefaultItem(oaMicrophoneMode.OA_MICROPHONEMODE_DICTATION1,
                                                                  "MICROPHONE_MODE_DICTATION1"),
                           ValueDescriptionItem.Create(oaMicrophoneMode.OA_MICROPHONEMODE_DICTATION2,
                                                       "MICROPHONE_MODE_DICTATION2"),
                           ValueDescriptionItem.Create(oaMicrophoneMode.OA_MICROPHONEMODE_CONFERENCE,
                                                       "MICROPHONE_MODE_CONFERENCE")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaMicrophoneMode value)
            {
                deviceSettings.OADvrSettings.Menu_Recording_MicrophoneMode = value;
            }

            protected override oaMicrophoneMode ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Recording_MicrophoneMode;
            }
        }

        /// <summary>
        /// Low, medium and high share one setter tied to the conference microphone mode, while auto
        /// has one tied to both dictation modes. Medium is the default item.
        /// </summary>
        private class MicSensitivity :
            OlympusDsConfigurationEntry<oaMicrophoneSensitivity>
        {
            public MicSensitivity()
                : base(ConfigurationEntryIds.Instance.Recording_MicSensitivity,
                       "RECORDING_MIC_SENSITIVITY",
                       ConfigurationEntryValueDefinition.CreateDropdown(
                           ValueDescriptionItem.Create(oaMicrophoneSensitivity.OA_MICSENSE_CLOSETALK,
                                                       "RECORDING_MIC_SENSITIVITY_LOW",
                                                       new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForConference() }),
                           ValueDescriptionItem.CreateDefaultItem(oaMicrophoneSensitivity.OA_MICSENSE_DICTATION,
                                                                  "RECORDING_MIC_SENSITIVITY_MEDIUM",
                                                                  new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForConference() }),
                           ValueDescriptionItem.Create(oaMicrophoneSensitivity.OA_MICSENSE_CONFERENCE,
                                                       "RECORDING_MIC_SENSITIVITY_HIGH",
                                                       new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForConference() }),
                           ValueDescriptionItem.Create(oaMicrophoneSensitivity.OA_MICSENSE_AUTO,
                                                       "RECORDING_MIC_SENSITIVITY_AUTO",
                                                       new ValueDescriptionItemOptions() { IsHiddenSetter = GetIsHiddenSetterForDictation() })))
            {
            }

            /// <summary>
            /// Bound to the MicMode entry with the conference mode and the auto sensitivity code.
            /// </summary>
            private static IsHiddenSetter GetIsHiddenSetterForConference()
            {
                return IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_MicMode,
                                                            oaMicrophoneMode.OA_MICROPHONEMODE_CONFERENCE,
                                                            oaMicrophoneSensitivity.OA_MICSENSE_AUTO);
            }

            /// <summary>
            /// Bound to the MicMode entry with both dictation modes and the dictation sensitivity
            /// code, mirroring the conference setter above.
            /// </summary>
            private static IsHiddenSetter GetIsHiddenSetterForDictation()
            {
                return IsHiddenSetter.CreateForDropDownItem(ConfigurationEntryIds.Instance.Recording_MicMode,
                                                            new[] { oaMicrophoneMode.OA_MICROPHONEMODE_DICTATION1, oaMicrophoneMode.OA_MICROPHONEMODE_DICTATION2 },
                                                            oaMicrophoneSensitivity.OA_MICSENSE_DICTATION);
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaMicrophoneSensitivity value)
            {
                deviceSettings.OADvrSettings.Menu_Recording_MicrophoneSensitivity = value;
            }

            protected override oaMicrophoneSensitivity ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Recording_MicrophoneSensitivity;
            }
        }

        /// <summary>
        /// Checkbox defaulting to off, written straight to Menu_Recording_VCVAMode.
        /// </summary>
        private class VcvaMode :
            OlympusDsConfigurationEntry<bool>
        {
            public VcvaMode() :
                base(ConfigurationEntryIds.Instance.Recording_VCVAMode,
                     "RECORDING_VCVA_MODE",
                     ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.OADvrSettings.Menu_Recording_VCVAMode = value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Recording_VCVAMode;
            }
        }

        /// <summary>
        /// Stored in Advanced_Dictation_RecordingOperation rather than a Menu_Recording property;
        /// overwrite is the default item.
        /// </summary>
        private class EditMode :
            OlympusDsConfigurationEntry<oaRecordingOperations>
        {
            public EditMode()
                : base(ConfigurationEntryIds.Instance.Recording_EditMode,
                       "RECORDING_EDIT_MODE",
                       ConfigurationEntryValueDefinition.CreateDropdown(
                           ValueDescriptionItem.CreateDefaultItem(oaRecordingOperations.OA_RECORDING_OPERATIONS_OVERWRITE,
                                                                  "RECORDING_EDIT_MODE_OVERWRITE"),
                           ValueDescriptionItem.Create(oaRecordingOperations.OA_RECORDING_OPERATIONS_INSERT,
                                                       "RECORDING_EDIT_MODE_INSERT"),
                           ValueDescriptionItem.Create(oaRecordingOperations.OA_RECORDING_OPERATIONS_APPEND,
                                                       "RECORDING_EDIT_MODE_APPEND")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaRecordingOperations value)
            {
                deviceSettings.OADvrSettings.Advanced_Dictation_RecordingOperation = value;
            }

            protected override oaRecordingOperations ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_Dictation_RecordingOperation;
            }
        }

        /// <summary>
        /// Maps to Menu_General_CueReview_Sound rather than a recording property; the checkbox
        /// defaults to off.
        /// </summary>
        private class RewindAudioOutput :
            OlympusDsConfigurationEntry<bool>
        {
            public RewindAudioOutput() :
                base(ConfigurationEntryIds.Instance.Recording_RewindAudioOutput,
                     "RECORDING_REWIND_AUDIO_OUTPUT",
                     ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.OADvrSettings.Menu_General_CueReview_Sound = value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_General_CueReview_Sound;
            }
        }

        /// <summary>
        /// Maps to Menu_General_CueReview_Speed, with five speed items and slowest as the default.
        /// </summary>
        private class RewindSpeed :
            OlympusDsConfigurationEntry<oaCueReviewSpeed>
        {
            public RewindSpeed() :
                base(ConfigurationEntryIds.Instance.Recording_RewindSpeed,
                     "RECORDING_REWIND_SPEED",
                     ConfigurationEntryValueDefinition.CreateDropdown(
                         ValueDescriptionItem.CreateDefaultItem(oaCueReviewSpeed.OA_CUEREV_SPEED_SLOWEST,
                                                                "RECORDING_REWIND_SPEED_SLOWEST"),
                         ValueDescriptionItem.Create(oaCueReviewSpeed.OA_CUEREV_SPEED_SLOW,
                                                     "RECORDING_REWIND_SPEED_SLOW"),
                         ValueDescriptionItem.Create(oaCueReviewSpeed.OA_CUEREV_SPEED_STANDARD,
                                                     "RECORDING_REWIND_SPEED_STANDARD"),
                         ValueDescriptionItem.Create(oaCueReviewSpeed.OA_CUEREV_SPEED_FAST,
                                                     "RECORDING_REWIND_SPEED_FAST"),
                         ValueDescriptionItem.Create(oaCueReviewSpeed.OA_CUEREV_SPEED_FASTEST,
                                                     "RECORDING_REWIND_SPEED_FASTEST")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaCueReviewSpeed value)
            {
                deviceSettings.OADvrSettings.Menu_General_CueReview_Speed = value;
            }

            protected override oaCueReviewSpeed ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_General_CueReview_Speed;
            }
        }

        /// <summary>
        /// Maps to Menu_General_ReviewSkip, offering the 1, 3 and 5 second codes with 3 seconds as
        /// the default.
        /// </summary>
        private class RewindJumpbackTime :
            OlympusDsConfigurationEntry<oaReviewSkip>
        {
            public RewindJumpbackTime() :
                base(ConfigurationEntryIds.Instance.Recording_RewindJumpbackTime,
                     "RECORDING_REWIND_JUMPBACK_TIME",
                     ConfigurationEntryValueDefinition.CreateDropdown(
                         ValueDescriptionItem.Create(oaReviewSkip.OA_REVIEW_SKIP_1SEC,
                                                     "RECORDING_REWIND_JUMPBACK_TIME_1SEC"),
                         ValueDescriptionItem.CreateDefaultItem(oaReviewSkip.OA_REVIEW_SKIP_3SEC,
                                                                "RECORDING_REWIND_JUMPBACK_TIME_3SEC"),
                         ValueDescriptionItem.Create(oaReviewSkip.OA_REVIEW_SKIP_5SEC,
                                                     "RECORDING_REWIND_JUMPBACK_TIME_5SEC")))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaReviewSkip value)
            {
                deviceSettings.OADvrSettings.Menu_General_ReviewSkip = value;
            }

            protected override oaReviewSkip ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_General_ReviewSkip;
            }
        }

        /// <summary>
        /// Maps to Menu_Display_LEDMode and is the only checkbox in this section that defaults to
        /// on.
        /// </summary>
        private class Led :
                OlympusDsConfigurationEntry<bool>
        {
            public Led() :
                base(ConfigurationEntryIds.Instance.Recording_LED,
                     "RECORDING_LED",
                     ConfigurationEntryValueDefinition.CreateCheckbox(true))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.OADvrSettings.Menu_Display_LEDMode = value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_LEDMode;
            }
        }

        /// <summary>
        /// Each colour entry supplies only an id, a caption key, a default colour and the operation
        /// code that LedColor uses to index OADvrSettings. Here, overwrite recording defaults to
        /// red.
        /// </summary>
        private class RecordOverwriteLedColor : LedColor
        {
            public RecordOverwriteLedColor() :
                base(ConfigurationEntryIds.Instance.Recording_LEDColor_Record_Overwrite,
                     "RECORDING_LED_RECORD_OVERWRITE",
                     oaLEDColor.OA_LEDCOLOR_RED)
            {
            }

            protected override oaLEDColorOperation Operation => oaLEDColorOperation.OA_LEDCOLOR_OPERATION_REC_OVERWRITE;
        }

        /// <summary>
        /// Insert recording defaults to blue and uses its own operation slot.
        /// </summary>
        private class RecordInsertLedColor : LedColor
        {
            public RecordInsertLedColor() :
                base(ConfigurationEntryIds.Instance.Recording_LEDColor_Record_Insert,
                     "RECORDING_LED_RECORD_INSERT",
                     oaLEDColor.OA_LEDCOLOR_BLUE)
            {
            }

            protected override oaLEDColorOperation Operation => oaLEDColorOperation.OA_LEDCOLOR_OPERATION_REC_INSERT;
        }

        /// <summary>
        /// Playback defaults to green and uses its own operation slot.
        /// </summary>
        private class PlaybackLedColor : LedColor
        {
            public PlaybackLedColor() :
                base(ConfigurationEntryIds.Instance.Recording_LEDColor_Playback,
                     "RECORDING_LED_PLAYBACK",
                     oaLEDColor.OA_LEDCOLOR_GREEN)
            {
            }

            protected override oaLEDColorOperation Operation => oaLEDColorOperation.OA_LEDCOLOR_OPERATION_PLAY;
        }

        /// <summary>
        /// Shared base for the three LED colour entries. All offer the same six items, differ only
        /// in default and Operation, and read and write through the OADvrSettings indexer keyed by
        /// Operation.
        /// </summary>
        private abstract class LedColor :
            OlympusDsConfigurationEntry<oaLEDColor>
        {
            /// <summary>
            /// ToArray runs the lazy item iterator once, so the dropdown receives a fixed list. The
            /// constructor never reads Operation, which is only used by the read and write methods.
            /// </summary>
            protected LedColor(string id, string caption, oaLEDColor defaultColor)
                : base(id,
                       caption,
                       ConfigurationEntryValueDefinition.CreateDropdown(CreateDropdownItems(defaultColor).ToArray()))
            {
            }

            /// <summary>
            /// Yields off followed by five colours in a fixed order. defaultColor is passed through
            /// to each item rather than used to choose one here.
            /// </summary>
            private static IEnumerable<IValueDescriptionItem> CreateDropdownItems(oaLEDColor defaultColor)
            {
                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_OFF,
                                                "RECORDING_LED_COLOR_OFF",
                                                defaultColor);

                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_RED,
                                                "RECORDING_LED_COLOR_RED",
                                                defaultColor);

                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_BLUE,
                                                "RECORDING_LED_COLOR_BLUE",
                                                defaultColor);

                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_GREEN,
                                                "RECORDING_LED_COLOR_GREEN",
                                                defaultColor);

                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_ORANGE,
                                                "RECORDING_LED_COLOR_ORANGE",
                                                defaultColor);

                yield return CreateDropdownItem(oaLEDColor.OA_LEDCOLOR_YELLOW,
                                                "RECORDING_LED_COLOR_YELLOW",
                                                defaultColor);
            }

            /// <summary>
            /// Marks an item as default by comparing its colour with defaultColor. Exactly one item
            /// is default when defaultColor is one of the six listed colours, and none otherwise.
            /// Example: for defaultColor blue, only the third item has IsDefault set.
            /// </summary>
            private static ValueDescriptionItem CreateDropdownItem(oaLEDColor color, string caption, oaLEDColor defaultColor)
            {
                return ValueDescriptionItem.Create(color,
                                                   caption,
                                                   new ValueDescriptionItemOptions() { IsDefault = color == defaultColor });
            }

            /// <summary>
            /// Operation resolves on the concrete subclass, so this one method writes a different
            /// device slot for each of the three entries.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaLEDColor value)
            {
                deviceSettings.OADvrSettings[Operation] = value;
            }

            protected override oaLEDColor ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings[Operation];
            }

            /// <summary>
            /// Key into the OADvrSettings colour indexer. Each subclass must return a distinct
            /// code, or two entries would read and write one device slot.
            /// </summary>
            protected abstract oaLEDColorOperation Operation { get; }
        }

        /// <summary>
        /// Unlike the other entries, this one is public, holds a uint, and uses
        /// OADvrDevice.JobNumber rather than OADvrSettings. Its id comes from the DeviceSpecific
        /// group.
        /// </summary>
        public class FileCounter :
            OlympusDsConfigurationEntry<uint>
        {
            /// <summary>
            /// The input-box default is given as the string "1"; no conversion to uint is done in
            /// this class. IsForDeviceOnly is set here, so every instance carries the flag from
            /// construction.
            /// </summary>
            public FileCounter() : base(ConfigurationEntryIds.Instance.DeviceSpecific.Recording_FileCounter,
                                        "RECORDING_FILE_COUNTER",
                                        ConfigurationEntryValueDefinition.CreateInputBox(new ConfigurationEntryValueDefinitionOptions { DefaultValue = "1" }))
            {
                IsForDeviceOnly = true;
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, uint value)
            {
                deviceSettings.OADvrDevice.JobNumber = value;
            }

            protected override uint ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrDevice.JobNumber;
            }
        }
    }
}
