/*
 * Describes the Buttons section of a Philips DPM device configuration as a list of editable
 * entries, each mapping one dropdown or checkbox value onto one property of IDPMDeviceSettings.
 * The section yields its entries in a fixed order. Each entry carries an id from
 * ConfigurationEntryIds, a text key, its allowed values with a default, and a
 * ReadFromDevice/WriteToDevice pair that the PhilipsDpmConfigurationEntry base uses to move the
 * value between model and device. Smart button entries are keyed by a physical button and a
 * recording state: abstract bases fix the state and the option list, and small subclasses pick the
 * button and default. The slide switch entry also sets whether the three record-standby smart
 * button entries are enabled.
 */
using System.Collections.Generic;
using PIA.DpmCtrlLib;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using static Selravik.Neon.DeviceConfiguration.Shared.Model.ConfigurationEntryIds;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    /// <summary>
    /// Abstract, so it is only used through a derived section; it fixes the section identity and
    /// the complete entry list, and every nested entry class below is public so it can be created
    /// on its own.
    /// </summary>
    public abstract class DpmButtonsConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Registers the section under SectionEnum.Buttons with the text key BUTTONS_SECTION.
        /// </summary>
        protected DpmButtonsConfigurationSection()
            : base(SectionEnum.Buttons, "BUTTONS_SECTION")
        {
        }

        /// <summary>
        /// Written as an iterator, so every enumeration constructs new entry objects instead of
        /// returning earlier ones; a caller that edits values must keep the instances from one
        /// enumeration. The order is the slide switch, then for smart buttons 1, 2 and 3 the five
        /// state entries (StopNewEmptyFile, Stop, Record, RecordStandby, Playback), then the EOL,
        /// plus and minus checkboxes, 19 entries in all.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                // The slide switch options carry enabled setters that target the three
                // RecordStandby entries yielded further down.
                yield return new SlideSwitch();
                yield return new SmartButton1StopNewEmptyFile();
                yield return new SmartButton1Stop();
                yield return new SmartButton1Record();
                yield return new SmartButton1RecordStandby();
                yield return new SmartButton1Playback();
                // Button 2's StopNewEmptyFile and Stop entries are standalone classes with a
                // single option, while buttons 1 and 3 go through the shared StopNewEmptyFile and
                // Stop bases.
                yield return new SmartButton2StopNewEmptyFile();
                yield return new SmartButton2Stop();
                yield return new SmartButton2Record();
                yield return new SmartButton2RecordStandby();
                yield return new SmartButton2Playback();
                yield return new SmartButton3StopNewEmptyFile();
                yield return new SmartButton3Stop();
                yield return new SmartButton3Record();
                yield return new SmartButton3RecordStandby();
                yield return new SmartButton3Playback();
                // The three remaining entries are plain on/off checkboxes backed by boolean device
                // properties.
                yield return new EolButton();
                yield return new PlusButton();
                yield return new MinusButton();
            }
        }

        /// <summary>
        /// Dropdown over the four dpmFourPosSwitch positions; besides storing the position, each
        /// option tells the model whether the smart buttons' record-standby entries may be edited.
        /// </summary>
        public class SlideSwitch : PhilipsDpmConfigurationEntry<dpmFourPosSwitch>
        {
            /// <summary>
            /// International is the default item and is the only option built with
            /// GetIsEnabledSetters(false). For example, choosing International disables
            /// Buttons_SmartButton1/2/3_RecordStandby, while choosing Philips, Philips Classic or
            /// German enables all three again.
            /// </summary>
            public SlideSwitch()
                : base(Instance.Buttons_SlideSwitch,
                    "BUTTONS_SLIDE_SWITCH",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(dpmFourPosSwitch.dpmFourPosSwitchInternational,
                            "BUTTONS_SLIDE_SWITCH_INTERNATIONAL",
                            new ValueDescriptionItemOptions
                            {
                                IsEnabledSetters = GetIsEnabledSetters(false)
                            }),
                        ValueDescriptionItem.Create(dpmFourPosSwitch.dpmFourPosSwitchPhilips,
                            "BUTTONS_SLIDE_SWITCH_PHILIPS",
                            new ValueDescriptionItemOptions
                            {
                                IsEnabledSetters = GetIsEnabledSetters(true)
                            }),
                    ValueDescriptionItem.Create(dpmFourPosSwitch.dpmFourPosSwitchPhilipsClassic,
                        "BUTTONS_SLIDE_SWITCH_PHILIPS_CLASSIC",
                        new ValueDescriptionItemOptions
                        {
                            IsEnabledSetters = GetIsEnabledSetters(true)
                        }),
                    ValueDescriptionItem.Create(dpmFourPosSwitch.dpmFourPosSwitchGerman,
                            "BUTTONS_SLIDE_SWITCH_GERMAN",
                            new ValueDescriptionItemOptions
                            {
                                IsEnabledSetters = GetIsEnabledSetters(true)
                            })))
            {
            }

            /// <summary>
            /// Builds one setter per smart button RecordStandby entry, all with the same flag, so
            /// the three buttons are always enabled or disabled together; a new array is made for
            /// each dropdown option.
            /// </summary>
            private static IsEnabledSetter[] GetIsEnabledSetters(bool isRecordStandbyEnabled)
            {
                return new[]
                {
                    IsEnabledSetter.Create(Instance.Buttons_SmartButton1_RecordStandby, isRecordStandbyEnabled),
                    IsEnabledSetter.Create(Instance.Buttons_SmartButton2_RecordStandby, isRecordStandbyEnabled),
                    IsEnabledSetter.Create(Instance.Buttons_SmartButton3_RecordStandby, isRecordStandbyEnabled)
                };
            }

            /// <summary>
            /// The entry's value type is the device enum itself, so the value is written to
            /// FourPosSwitch and read back from it with no conversion.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmFourPosSwitch value)
                => deviceSettings.FourPosSwitch = value;

            protected override dpmFourPosSwitch ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.FourPosSwitch;
        }

        /// <summary>
        /// Smart button 1 in the slot used by StopNewEmptyFile, defaulting to
        /// dpmSmartButtonShowValues, which is one of the base's eight options.
        /// </summary>
        public class SmartButton1StopNewEmptyFile : StopNewEmptyFile
        {
            public SmartButton1StopNewEmptyFile()
                : base(Instance.Buttons_SmartButton1_StopNewEmptyFile, dpmSmartButtons.dpmSmartButtons1, dpmSmartButtonConfiguration.dpmSmartButtonShowValues)
            {
            }
        }

        /// <summary>
        /// Offers only dpmSmartButtonMainMenu, created as the default item, so for button 2 this
        /// dropdown has exactly one choice; it still reads and writes the device slot for button 2
        /// in the playback state.
        /// </summary>
        public class SmartButton2StopNewEmptyFile : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            public SmartButton2StopNewEmptyFile()
                : base(Instance.Buttons_SmartButton2_StopNewEmptyFile,
                    "BUTTONS_STOP_NEW_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(dpmSmartButtonConfiguration.dpmSmartButtonMainMenu,
                            "BUTTONS_SMART_MAIN_MENU")))
            {
            }

            /// <summary>
            /// Uses the same button 2 and dpmRecordingStatePlayback pair as ReadFromDevice, so a
            /// written value is read back from the same slot.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(dpmSmartButtons.dpmSmartButtons2, dpmRecordingState.dpmRecordingStatePlayback, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(dpmSmartButtons.dpmSmartButtons2, dpmRecordingState.dpmRecordingStatePlayback);
        }

        /// <summary>
        /// Smart button 3 in the StopNewEmptyFile slot, defaulting to dpmSmartButtonDisabled.
        /// </summary>
        public class SmartButton3StopNewEmptyFile : StopNewEmptyFile
        {
            public SmartButton3StopNewEmptyFile()
                : base(Instance.Buttons_SmartButton3_StopNewEmptyFile, dpmSmartButtons.dpmSmartButtons3, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        /// <summary>
        /// Shared base for the entries labelled BUTTONS_STOP_NEW_BUTTON: eight smart button
        /// functions, stored in the device slot for the chosen button in dpmRecordingStatePlayback.
        /// </summary>
        public abstract class StopNewEmptyFile : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            /// <summary>
            /// Identifies which physical smart button this entry addresses; combined with the fixed
            /// recording state it selects a single device slot.
            /// </summary>
            private readonly dpmSmartButtons _button;

            /// <summary>
            /// Every option is created with the subclass's defaultValue instead of one option being
            /// made by CreateDefaultItem, so which option is the default depends on the subclass.
            /// The four show keywords/values variants are distinct device values listed under the
            /// same text key.
            /// </summary>
            protected StopNewEmptyFile(string id,
                dpmSmartButtons button,
                dpmSmartButtonConfiguration defaultValue)
                : base(id,
                    "BUTTONS_STOP_NEW_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywords, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywordsAndValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShow, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonTogglePriority, "BUTTONS_SMART_TOGGLE_PRIORITY", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonJobInformation, "BUTTONS_SMART_JOB_INFORMATION", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonToggleProfile, "BUTTONS_SMART_RECORDING_PROFILE", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDisabled, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                // Readonly and set only here, so an entry instance stays bound to one button for
                // its whole life.
                _button = button;
            }

            /// <summary>
            /// The Stop, Record, RecordStandby and Playback bases follow this same pattern and
            /// differ mainly in the recording state passed to the indexed accessors and in the
            /// options offered.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStatePlayback, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStatePlayback);
        }

        /// <summary>
        /// Smart button 1 in the Stop slot, defaulting to dpmSmartButtonShowValues.
        /// </summary>
        public class SmartButton1Stop : Stop
        {
            public SmartButton1Stop()
                : base(Instance.Buttons_SmartButton1_Stop, dpmSmartButtons.dpmSmartButtons1, dpmSmartButtonConfiguration.dpmSmartButtonShowValues)
            {
            }
        }

        /// <summary>
        /// Like SmartButton2StopNewEmptyFile, this offers only dpmSmartButtonMainMenu as its
        /// default, but it reads and writes the button 2 slot for dpmRecordingStateRecord.
        /// </summary>
        public class SmartButton2Stop : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            public SmartButton2Stop()
                : base(Instance.Buttons_SmartButton2_Stop,
                    "BUTTONS_STOP_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(dpmSmartButtonConfiguration.dpmSmartButtonMainMenu,
                            "BUTTONS_SMART_MAIN_MENU")))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(dpmSmartButtons.dpmSmartButtons2, dpmRecordingState.dpmRecordingStateRecord, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(dpmSmartButtons.dpmSmartButtons2, dpmRecordingState.dpmRecordingStateRecord);
        }

        /// <summary>
        /// Smart button 3 in the Stop slot, defaulting to dpmSmartButtonEditMode, which is also in
        /// the Stop option list.
        /// </summary>
        public class SmartButton3Stop : Stop
        {
            public SmartButton3Stop()
                : base(Instance.Buttons_SmartButton3_Stop, dpmSmartButtons.dpmSmartButtons3, dpmSmartButtonConfiguration.dpmSmartButtonEditMode)
            {
            }
        }

        /// <summary>
        /// Shared base for the entries labelled BUTTONS_STOP_BUTTON, with the widest choice of
        /// twelve functions, stored per button in dpmRecordingStateRecord.
        /// </summary>
        public abstract class Stop : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            private readonly dpmSmartButtons _button;

            /// <summary>
            /// As in StopNewEmptyFile, each option receives defaultValue. This list adds set index,
            /// edit mode, toggle end of life, create new job and delete current file to the show,
            /// priority, job information and disabled options.
            /// </summary>
            protected Stop(string id,
                dpmSmartButtons button,
                dpmSmartButtonConfiguration defaultValue)
                : base(id,
                    "BUTTONS_STOP_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonSetIndex, "BUTTONS_SMART_SET_INDEX", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonEditMode, "BUTTONS_SMART_EDIT_MODE", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywords, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywordsAndValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShow, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonTogglePriority, "BUTTONS_SMART_TOGGLE_PRIORITY", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonToggleEndOfLife, "BUTTONS_SMART_TOGGLE_EOL", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonJobInformation, "BUTTONS_SMART_JOB_INFORMATION", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonCreateNewJob, "BUTTONS_SMART_CREATE_NEW_JOB", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDeleteCurrentFile, "BUTTONS_SMART_DELETE_JOB", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDisabled, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                // Readonly and set only here, binding this entry to one button's record-state
                // slot.
                _button = button;
            }

            /// <summary>
            /// Read and write both use dpmRecordingStateRecord, so the two overrides always address
            /// the same slot.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateRecord, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateRecord);
        }

        /// <summary>
        /// Smart button 1 in the Record slot, defaulting to dpmSmartButtonDisabled; button 2 below
        /// uses the same default.
        /// </summary>
        public class SmartButton1Record : Record
        {
            public SmartButton1Record()
                : base(Instance.Buttons_SmartButton1_Record, dpmSmartButtons.dpmSmartButtons1, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        public class SmartButton2Record : Record
        {
            public SmartButton2Record()
                : base(Instance.Buttons_SmartButton2_Record, dpmSmartButtons.dpmSmartButtons2, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        /// <summary>
        /// Smart button 3 in the Record slot, defaulting to dpmSmartButtonSetIndex instead of
        /// disabled.
        /// </summary>
        public class SmartButton3Record : Record
        {
            public SmartButton3Record()
                : base(Instance.Buttons_SmartButton3_Record, dpmSmartButtons.dpmSmartButtons3, dpmSmartButtonConfiguration.dpmSmartButtonSetIndex)
            {
            }
        }

        /// <summary>
        /// Shared base for the entries labelled BUTTONS_RECORD_BUTTON, with three options: set
        /// index, set instructions or disabled.
        /// </summary>
        public abstract class Record : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            private readonly dpmSmartButtons _button;

            /// <summary>
            /// Each option is handed the subclass's defaultValue, as in the other smart button
            /// bases.
            /// </summary>
            protected Record(string id,
                dpmSmartButtons button,
                dpmSmartButtonConfiguration defaultValue)
                : base(id,
                    "BUTTONS_RECORD_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonSetIndex, "BUTTONS_SMART_SET_INDEX", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonSetInstructions, "BUTTONS_SMART_SET_INSTRUCTIONS", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDisabled, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                // Readonly and set only here, binding this entry to a single button.
                _button = button;
            }

            /// <summary>
            /// The slot used here is dpmRecordingStateStandby, not dpmRecordingStateRecordStandby,
            /// which belongs to the RecordStandby base.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateStandby, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateStandby);
        }

        /// <summary>
        /// All three RecordStandby subclasses default to dpmSmartButtonDisabled and differ only in
        /// id and button.
        /// </summary>
        public class SmartButton1RecordStandby : RecordStandby
        {
            public SmartButton1RecordStandby()
                : base(Instance.Buttons_SmartButton1_RecordStandby, dpmSmartButtons.dpmSmartButtons1, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        public class SmartButton2RecordStandby : RecordStandby
        {
            public SmartButton2RecordStandby()
                : base(Instance.Buttons_SmartButton2_RecordStandby, dpmSmartButtons.dpmSmartButtons2, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        public class SmartButton3RecordStandby : RecordStandby
        {
            public SmartButton3RecordStandby()
                : base(Instance.Buttons_SmartButton3_RecordStandby, dpmSmartButtons.dpmSmartButtons3, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        /// <summary>
        /// Shared base for the entries labelled BUTTONS_RECORD_STANDBY_BUTTON, with eight options,
        /// stored per button in dpmRecordingStateRecordStandby. Its subclasses use the
        /// Buttons_SmartButtonN_RecordStandby ids that the SlideSwitch options enable or disable.
        /// </summary>
        public abstract class RecordStandby : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            private readonly dpmSmartButtons _button;

            /// <summary>
            /// Each option is given defaultValue; the list mixes the show, job information, set
            /// index, create new job and disabled options.
            /// </summary>
            protected RecordStandby(string id,
                dpmSmartButtons button,
                dpmSmartButtonConfiguration defaultValue)
                : base(id,
                    "BUTTONS_RECORD_STANDBY_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywords, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShowKeywordsAndValues, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonShow, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonJobInformation, "BUTTONS_SMART_JOB_INFORMATION", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonSetIndex, "BUTTONS_SMART_SET_INDEX", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonCreateNewJob, "BUTTONS_SMART_CREATE_NEW_JOB", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDisabled, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                // Readonly and set only here, binding this entry to a single button.
                _button = button;
            }

            /// <summary>
            /// Read and write use the same button and dpmRecordingStateRecordStandby pair, so a
            /// written value round-trips through one slot.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateRecordStandby, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStateRecordStandby);
        }

        /// <summary>
        /// All three Playback subclasses default to dpmSmartButtonDisabled and differ only in id
        /// and button.
        /// </summary>
        public class SmartButton1Playback : Playback
        {
            public SmartButton1Playback()
                : base(Instance.Buttons_SmartButton1_Playback, dpmSmartButtons.dpmSmartButtons1, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        public class SmartButton2Playback : Playback
        {
            public SmartButton2Playback()
                : base(Instance.Buttons_SmartButton2_Playback, dpmSmartButtons.dpmSmartButtons2, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        public class SmartButton3Playback : Playback
        {
            public SmartButton3Playback()
                : base(Instance.Buttons_SmartButton3_Playback, dpmSmartButtons.dpmSmartButtons3, dpmSmartButtonConfiguration.dpmSmartButtonDisabled)
            {
            }
        }

        /// <summary>
        /// Shared base for the entries labelled BUTTONS_PLAYBACK_BUTTON, with four options: mute
        /// speaker, playback speed, set index or disabled.
        /// </summary>
        public abstract class Playback : PhilipsDpmConfigurationEntry<dpmSmartButtonConfiguration>
        {
            private readonly dpmSmartButtons _button;

            /// <summary>
            /// Each option is given defaultValue, following the same pattern as the other smart
            /// button bases.
            /// </summary>
            protected Playback(string id,
                dpmSmartButtons button,
                dpmSmartButtonConfiguration defaultValue)
                : base(id,
                    "BUTTONS_PLAYBACK_BUTTON",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonMuteSpeaker, "BUTTONS_SMART_MUTE_SPEAKER", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonPlaybackSpeed, "BUTTONS_SMART_PLAYBACK_SPEED", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonSetIndex, "BUTTONS_SMART_SET_INDEX", defaultValue),
                        ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmSmartButtonDisabled, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                // Readonly and set only here, binding this entry to a single button.
                _button = button;
            }

            /// <summary>
            /// The slot used here is dpmRecordingStatePlaybackStandby, while the StopNewEmptyFile
            /// base and SmartButton2StopNewEmptyFile use dpmRecordingStatePlayback.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmSmartButtonConfiguration value)
                => deviceSettings.set_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStatePlaybackStandby, value);

            protected override dpmSmartButtonConfiguration ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.get_SmartButtonConfiguration(_button, dpmRecordingState.dpmRecordingStatePlaybackStandby);
        }

        /// <summary>
        /// Checkbox entry whose boolean value goes straight to EOLButtonEnabled with no mapping.
        /// </summary>
        public class EolButton : PhilipsDpmConfigurationEntry<bool>
        {
            public EolButton()
                : base(Instance.Buttons_EOL_Button, "BUTTONS_EOL_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox())
            {
            }

            /// <summary>
            /// Write and read touch the same property, so the checked state round-trips unchanged.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
                => deviceSettings.EOLButtonEnabled = value;

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
                => deviceSettings.EOLButtonEnabled;
        }

        /// <summary>
        /// Checkbox entry mapped one-to-one onto PlusButtonEnabled, following the same pattern as
        /// EolButton.
        /// </summary>
        public class PlusButton : PhilipsDpmConfigurationEntry<bool>
        {
            public PlusButton()
                : base(Instance.Buttons_Plus_Button, "BUTTONS_PLUS_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox())
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value) => deviceSettings.PlusButtonEnabled = value;

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings) => deviceSettings.PlusButtonEnabled;
        }

        /// <summary>
        /// Checkbox entry mapped one-to-one onto MinusButtonEnabled, completing the three
        /// checkboxes yielded last.
        /// </summary>
        public class MinusButton : PhilipsDpmConfigurationEntry<bool>
        {
            public MinusButton()
                : base(Instance.Buttons_Minus_Button, "BUTTONS_MINUS_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox())
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value) => deviceSettings.MinusButtonEnabled = value;

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings) => deviceSettings.MinusButtonEnabled;
        }
    }
}
