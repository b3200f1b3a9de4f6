/*
 * Defines the buttons section of a DS device configuration as a fixed list of entries. Each entry
 * reads or writes one OADvrSettings value. Function buttons F1, F2 and F3 each get four entries,
 * one per function button mode (new, stop, record, play). Each mode comes from one abstract base
 * that takes the entry id, the oaButtonID and a default function. The three subclasses of a base
 * differ only in those arguments, so every button in a mode offers the same dropdown. The record
 * entry also reads SettingsCache and may switch the device's DSS mode before assigning a function.
 */
using System.Collections.Generic;
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections {

  /// <summary>
  /// Abstract, so only a concrete subclass can be instantiated; it inherits the entry list
  /// unchanged unless it overrides ConfigurationEntries.
  /// </summary>
  public abstract class DsButtonsConfigurationSection : ConfigurationSection {

    /// <summary>
    /// Registers the section under SectionEnum.Buttons with the "BUTTONS_SECTION" key; there is no
    /// other state to set up.
    /// </summary>
    protected DsButtonsConfigurationSection() : base(SectionEnum.Buttons, "BUTTONS_SECTION") {
    }

    /// <summary>
    /// An iterator that creates 16 new entry objects on every enumeration. Enumerating twice gives
    /// separate instances, and any per-entry state is never shared between passes. The yield order
    /// here is the order consumers receive the entries: the slide switch, then F1, F2 and F3 in
    /// new, stop, record, play order, then the three checkboxes.
    /// </summary>
    public override IEnumerable<IConfigurationEntry> ConfigurationEntries {
      get {
        yield return new SlideSwitch();

        yield return new F1ButtonStopNewEmptyFile();
        yield return new F1ButtonStop();
        yield return new F1ButtonRecord();
        yield return new F1ButtonPlayback();

        yield return new F2ButtonStopNewEmptyFile();
        yield return new F2ButtonStop();
        yield return new F2ButtonRecord();
        yield return new F2ButtonPlayback();

        yield return new F3ButtonStopNewEmptyFile();
        yield return new F3ButtonStop();
        yield return new F3ButtonRecord();
        yield return new F3ButtonPlayback();

        yield return new EraseButton();
        yield return new MenuButton();
        yield return new RewindButton();
      }
    }




    /// <summary>
    /// Three-way dropdown over oaSliderTypes mapped to Advanced_FunctionButton_SliderType. Type A
    /// is marked as default through CreateDefaultItem, unlike the function button bases, which pass
    /// a default value to every item.
    /// </summary>
    public class SlideSwitch : OlympusDsConfigurationEntry<oaSliderTypes> {

      public SlideSwitch() : base(ConfigurationEntryIds.Instance.Buttons_SlideSwitch, "BUTTONS_SLIDE_SWITCH",
        ConfigurationEntryValueDefinition.CreateDropdown(new IValueDescriptionItem[] {
          ValueDescriptionItem.CreateDefaultItem<oaSliderTypes>(oaSliderTypes.OA_SLIDER_TYPES_TYPEA, "BUTTONS_SLIDE_SWITCH_TYPE_A"),
          ValueDescriptionItem.Create(oaSliderTypes.OA_SLIDER_TYPES_TYPEB, "BUTTONS_SLIDE_SWITCH_TYPE_B"),
          ValueDescriptionItem.Create(oaSliderTypes.OA_SLIDER_TYPES_TYPEC, "BUTTONS_SLIDE_SWITCH_TYPE_C")
        })
      ) {
      }

      /// <summary>
      /// Assigns the chosen slider type straight to the device settings with no validation; the
      /// dropdown limits the choices to the three listed items.
      /// </summary>
      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaSliderTypes value) {
        deviceSettings.OADvrSettings.Advanced_FunctionButton_SliderType = value;
      }

      protected override oaSliderTypes ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.Advanced_FunctionButton_SliderType;
      }

    }




    /// <summary>
    /// F1 (OA_BUTTONID_FUNC_A) in new-file mode, defaulting to job information, which is one of the
    /// ten items StopNewEmptyFile lists.
    /// </summary>
    public class F1ButtonStopNewEmptyFile : StopNewEmptyFile {

      public F1ButtonStopNewEmptyFile() : base(ConfigurationEntryIds.Instance.Buttons_F1Button_StopNewEmptyFile, oaButtonID.OA_BUTTONID_FUNC_A, oaDvrFunctionID.OA_DVR_FUNCID_INFORMATION) {
      }

    }


    /// <summary>
    /// F2 (OA_BUTTONID_FUNC_B) in new-file mode, defaulting to toggle priority.
    /// </summary>
    public class F2ButtonStopNewEmptyFile : StopNewEmptyFile {

      public F2ButtonStopNewEmptyFile() : base(ConfigurationEntryIds.Instance.Buttons_F2Button_StopNewEmptyFile, oaButtonID.OA_BUTTONID_FUNC_B, oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY) {
      }

    }


    /// <summary>
    /// F3 (OA_BUTTONID_FUNC_C) in new-file mode, defaulting to disabled.
    /// </summary>
    public class F3ButtonStopNewEmptyFile : StopNewEmptyFile {

      public F3ButtonStopNewEmptyFile() : base(ConfigurationEntryIds.Instance.Buttons_F3Button_StopNewEmptyFile, oaButtonID.OA_BUTTONID_FUNC_C, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE) {
      }

    }


    /// <summary>
    /// Shared logic for the OA_FUNCBUTTON_MODE_NEW slot of one function button. The dropdown has
    /// ten functions. Every item receives the subclass's defaultValue, so one list serves F1, F2
    /// and F3 with different defaults. A subclass default should be one of the ten listed values to
    /// appear among the choices.
    /// </summary>
    public abstract class StopNewEmptyFile : OlympusDsConfigurationEntry<oaDvrFunctionID> {
      /// <summary>
      /// The physical function button this entry controls; set once in the constructor and used by
      /// both read and write so they address the same button and mode slot.
      /// </summary>
      private readonly oaButtonID _button;

      protected StopNewEmptyFile(string id, oaButtonID button, oaDvrFunctionID defaultValue) : base(id, "BUTTONS_STOP_NEW_BUTTON",
        ConfigurationEntryValueDefinition.CreateDropdown(new IValueDescriptionItem[] {
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FOLDER,      "BUTTONS_SMART_FOLDER",              defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY,    "BUTTONS_SMART_TOGGLE_PRIORITY",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INFORMATION, "BUTTONS_SMART_JOB_INFORMATION",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_REC_MODE,    "BUTTONS_SMART_RECORDING_MODE",      defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_MICMODE,     "BUTTONS_SMART_MICROPHONE_MODE",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_MICSENSE,    "BUTTONS_SMART_MICROPHONE_SENSIVITY",defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_VCVA,        "BUTTONS_SMART_VCVA",                defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FOLDER_COPY, "BUTTONS_SMART_FOLDER_COPY",         defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_ALL_COPY,    "BUTTONS_SMART_ALL_COPY",            defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_DISABLE,     "BUTTONS_SMART_DISABLED",            defaultValue)
        })
      ) {
        this._button = button;
      }

      /// <summary>
      /// Writes only the NEW-mode slot of _button; the stop, record and play slots of the same
      /// button are separate entries and stay untouched.
      /// </summary>
      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDvrFunctionID value) {
        deviceSettings.OADvrSettings.set_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_NEW, value);
      }

      /// <summary>
      /// Reads back the same button and NEW-mode pair that WriteToDevice sets.
      /// </summary>
      protected override oaDvrFunctionID ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.get_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_NEW);
      }

    }




    /// <summary>
    /// F1 in stop mode, defaulting to job information.
    /// </summary>
    public class F1ButtonStop : Stop {

      public F1ButtonStop() : base(ConfigurationEntryIds.Instance.Buttons_F1Button_Stop, oaButtonID.OA_BUTTONID_FUNC_A, oaDvrFunctionID.OA_DVR_FUNCID_INFORMATION) {
      }

    }


    /// <summary>
    /// F2 in stop mode, defaulting to toggle priority.
    /// </summary>
    public class F2ButtonStop : Stop {

      public F2ButtonStop() : base(ConfigurationEntryIds.Instance.Buttons_F2Button_Stop, oaButtonID.OA_BUTTONID_FUNC_B, oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY) {
      }

    }


    /// <summary>
    /// F3 in stop mode, defaulting to OA_DVR_FUNCID_INSERT, shown as edit mode in Stop's list.
    /// </summary>
    public class F3ButtonStop : Stop {

      public F3ButtonStop() : base(ConfigurationEntryIds.Instance.Buttons_F3Button_Stop, oaButtonID.OA_BUTTONID_FUNC_C, oaDvrFunctionID.OA_DVR_FUNCID_INSERT) {
      }

    }


    /// <summary>
    /// Shared logic for the OA_FUNCBUTTON_MODE_STOP slot. Its dropdown is the longest at sixteen
    /// functions. It adds pending, file lock, edit mode, new, file copy, index and speech
    /// recognition to most of the new-mode choices, but has no recording mode item.
    /// </summary>
    public abstract class Stop : OlympusDsConfigurationEntry<oaDvrFunctionID> {
      /// <summary>
      /// Button id fixed at construction and passed to both the getter and setter below.
      /// </summary>
      private readonly oaButtonID _button;

      protected Stop(string id, oaButtonID button, oaDvrFunctionID defaultValue) : base(id, "BUTTONS_STOP_BUTTON",
        ConfigurationEntryValueDefinition.CreateDropdown(new IValueDescriptionItem[] {
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FOLDER,       "BUTTONS_SMART_FOLDER",              defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY,     "BUTTONS_SMART_TOGGLE_PRIORITY",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INFORMATION,  "BUTTONS_SMART_JOB_INFORMATION",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PENDING,      "BUTTONS_SMART_PENDING",             defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILE_LOCK,    "BUTTONS_SMART_FILE_LOCK",           defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INSERT,       "BUTTONS_SMART_EDIT_MODE",           defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_MICMODE,      "BUTTONS_SMART_MICROPHONE_MODE",     defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_MICSENSE,     "BUTTONS_SMART_MICROPHONE_SENSIVITY",defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_VCVA,         "BUTTONS_SMART_VCVA",                defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_NEW,          "BUTTONS_SMART_NEW",                 defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILE_COPY,    "BUTTONS_SMART_FILE_COPY",           defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FOLDER_COPY,  "BUTTONS_SMART_FOLDER_COPY",         defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_ALL_COPY,     "BUTTONS_SMART_ALL_COPY",            defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INDEX,        "BUTTONS_SMART_SET_INDEX",           defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_AUTO_VR,      "BUTTONS_SMART_SPEECH_RECOGNITION",  defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_DISABLE,      "BUTTONS_SMART_DISABLED",            defaultValue)
        })
      ) {
        this._button = button;
      }

      /// <summary>
      /// Sets the STOP-mode function of _button; other modes of that button are unaffected.
      /// </summary>
      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDvrFunctionID value) {
        deviceSettings.OADvrSettings.set_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_STOP, value);
      }

      /// <summary>
      /// Mirrors WriteToDevice with the same button and STOP mode.
      /// </summary>
      protected override oaDvrFunctionID ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.get_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_STOP);
      }

    }




    /// <summary>
    /// F1 in record mode; all three record entries default to disabled.
    /// </summary>
    public class F1ButtonRecord : Record {

      public F1ButtonRecord() : base(ConfigurationEntryIds.Instance.Buttons_F1Button_Record, oaButtonID.OA_BUTTONID_FUNC_A, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE) {
      }

    }


    /// <summary>
    /// F2 in record mode, default disabled.
    /// </summary>
    public class F2ButtonRecord : Record {

      public F2ButtonRecord() : base(ConfigurationEntryIds.Instance.Buttons_F2Button_Record, oaButtonID.OA_BUTTONID_FUNC_B, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE) {
      }

    }


    /// <summary>
    /// F3 in record mode, default disabled.
    /// </summary>
    public class F3ButtonRecord : Record {

      public F3ButtonRecord() : base(ConfigurationEntryIds.Instance.Buttons_F3Button_Record, oaButtonID.OA_BUTTONID_FUNC_C, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE) {
      }

    }


    /// <summary>
    /// Shared logic for the OA_FUNCBUTTON_MODE_REC slot, offering only index, instructions and
    /// disabled. The instructions item carries an IsHiddenSetter built against the
    /// Recording_DssFormat entry. Whether it is offered therefore depends on another entry's value,
    /// with OA_DSS_MODES_DSS and OA_DVR_FUNCID_DISABLE as the given arguments. Writing and reading
    /// also involve SettingsCache, unlike the other function button bases.
    /// </summary>
    public abstract class Record : OlympusDsConfigurationEntry<oaDvrFunctionID> {
      /// <summary>
      /// Button id fixed at construction; it is also the key for the cached record-button lookup in
      /// ReadFromDevice.
      /// </summary>
      private readonly oaButtonID _button;

      protected Record(string id, oaButtonID button, oaDvrFunctionID defaultValue) : base(id, "BUTTONS_RECORD_BUTTON",
        ConfigurationEntryValueDefinition.CreateDropdown(new IValueDescriptionItem[] {
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INDEX,      "BUTTONS_SMART_SET_INDEX",        defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_VERBAL,     "BUTTONS_SMART_SET_INSTRUCTIONS", new ValueDescriptionItemOptions {
            IsHiddenSetter = IsHiddenSetter.CreateForDropDownItem<oaDSSModes, oaDvrFunctionID>(ConfigurationEntryIds.Instance.Recording_DssFormat, oaDSSModes.OA_DSS_MODES_DSS, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE)
          }, defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_DISABLE,    "BUTTONS_SMART_DISABLED",         defaultValue)
        })
      ) {
        this._button = button;
      }

      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDvrFunctionID value) {
        // a change to instructions will requires us to set the format to pro
        // this would break instructions, so first save the setting and reset it to dss
        if (value == oaDvrFunctionID.OA_DVR_FUNCID_VERBAL && deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode == oaDSSModes.OA_DSS_MODES_DSS) {
          // The condition reads the device's current mode. When the mode is already DSS_PRO, or
          // the value is index or disabled, nothing is cached and the mode is left alone. For
          // example, VERBAL with mode DSS stores DSS in the cache, moves the device to DSS_PRO,
          // then assigns the function. INDEX under any mode goes straight to the assignment.
          deviceSettings.SettingsCache.DssFormat = oaDSSModes.OA_DSS_MODES_DSS;
          // This must follow the cache write. Once the mode is switched, the device reports
          // DSS_PRO and the original DSS value could no longer be read back.
          deviceSettings.OADvrSettings.Advanced_Dictation_DSSMode = oaDSSModes.OA_DSS_MODES_DSS_PRO;
        }

        // Runs for every value and after any mode switch, so the instructions function is assigned
        // only once the device is already in DSS_PRO.
        deviceSettings.OADvrSettings.set_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_REC, value);
      }

      /// <summary>
      /// Prefers the cached record-button value, so a value held in SettingsCache wins over what
      /// the device reports.
      /// </summary>
      protected override oaDvrFunctionID ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        // GetRecordButton yields a nullable result. A null sends the read to the device's REC-mode
        // slot for the same button; a non-null cached value is returned without touching the
        // device.
        return deviceSettings.SettingsCache.GetRecordButton(_button) ?? deviceSettings.OADvrSettings.get_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_REC);
      }

    }




    /// <summary>
    /// F1 in playback mode, defaulting to OA_DVR_FUNCID_INSERT (edit mode).
    /// </summary>
    public class F1ButtonPlayback : Playback {

      public F1ButtonPlayback() : base(ConfigurationEntryIds.Instance.Buttons_F1Button_Playback, oaButtonID.OA_BUTTONID_FUNC_A, oaDvrFunctionID.OA_DVR_FUNCID_INSERT) {
      }

    }


    /// <summary>
    /// F2 in playback mode, defaulting to speed, which appears only in the playback list.
    /// </summary>
    public class F2ButtonPlayback : Playback {

      public F2ButtonPlayback() : base(ConfigurationEntryIds.Instance.Buttons_F2Button_Playback, oaButtonID.OA_BUTTONID_FUNC_B, oaDvrFunctionID.OA_DVR_FUNCID_SPEED) {
      }

    }


    /// <summary>
    /// F3 in playback mode, default disabled.
    /// </summary>
    public class F3ButtonPlayback : Playback {

      public F3ButtonPlayback() : base(ConfigurationEntryIds.Instance.Buttons_F3Button_Playback, oaButtonID.OA_BUTTONID_FUNC_C, oaDvrFunctionID.OA_DVR_FUNCID_DISABLE) {
      }

    }


    /// <summary>
    /// Shared logic for the OA_FUNCBUTTON_MODE_PLAY slot with eight functions. Speed is offered
    /// only here among the four modes. Like the other bases, each item gets the subclass default.
    /// </summary>
    public abstract class Playback : OlympusDsConfigurationEntry<oaDvrFunctionID> {
      /// <summary>
      /// Button id fixed at construction and used for both play-mode reads and writes.
      /// </summary>
      private readonly oaButtonID _button;

      protected Playback(string id, oaButtonID button, oaDvrFunctionID defaultValue) : base(id, "BUTTONS_PLAYBACK_BUTTON",
        ConfigurationEntryValueDefinition.CreateDropdown(new IValueDescriptionItem[] {
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INSERT,      "BUTTONS_SMART_EDIT_MODE",          defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_SPEED,       "BUTTONS_SMART_SPEED",              defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PENDING,     "BUTTONS_SMART_PENDING",            defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY,    "BUTTONS_SMART_TOGGLE_PRIORITY",    defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILE_LOCK,   "BUTTONS_SMART_FILE_LOCK",          defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_AUTO_VR,     "BUTTONS_SMART_SPEECH_RECOGNITION", defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INDEX,       "BUTTONS_SMART_SET_INDEX",          defaultValue),
          ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_DISABLE,     "BUTTONS_SMART_DISABLED",           defaultValue)
        })
      ) {
        this._button = button;
      }

      /// <summary>
      /// Sets only the PLAY-mode function of _button.
      /// </summary>
      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDvrFunctionID value) {
        deviceSettings.OADvrSettings.set_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_PLAY, value);
      }

      /// <summary>
      /// Reads the same button and PLAY-mode pair that WriteToDevice sets, with no cache involved.
      /// </summary>
      protected override oaDvrFunctionID ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.get_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_PLAY);
      }

    }




    /// <summary>
    /// Checkbox entry bound directly to Advanced_General_Permission_FileDelete; the checkbox state
    /// and the device flag are the same bool in both directions.
    /// </summary>
    public class EraseButton : OlympusDsConfigurationEntry<bool> {

      public EraseButton() : base(ConfigurationEntryIds.Instance.Buttons_Erase_Button, "BUTTONS_ERASE_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox()) {
      }

      /// <summary>
      /// Writes the checkbox value unchanged to the file delete permission.
      /// </summary>
      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value) {
        deviceSettings.OADvrSettings.Advanced_General_Permission_FileDelete = value;
      }

      protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.Advanced_General_Permission_FileDelete;
      }

    }


    /// <summary>
    /// Checkbox bound to Advanced_General_Permission_MenuSet with a one-to-one bool mapping.
    /// </summary>
    public class MenuButton : OlympusDsConfigurationEntry<bool> {

      public MenuButton() : base(ConfigurationEntryIds.Instance.Buttons_Menu_Button, "BUTTONS_MENU_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox()) {
      }

      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value) {
        deviceSettings.OADvrSettings.Advanced_General_Permission_MenuSet = value;
      }

      protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.Advanced_General_Permission_MenuSet;
      }

    }


    /// <summary>
    /// Checkbox bound to Advanced_General_Permission_RewButton, read and written as the same bool.
    /// </summary>
    public class RewindButton : OlympusDsConfigurationEntry<bool> {

      public RewindButton() : base(ConfigurationEntryIds.Instance.Buttons_Rewind_Button, "BUTTONS_REWIND_BUTTON", ConfigurationEntryValueDefinition.CreateCheckbox()) {
      }

      protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value) {
        deviceSettings.OADvrSettings.Advanced_General_Permission_RewButton = value;
      }

      protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings) {
        return deviceSettings.OADvrSettings.Advanced_General_Permission_RewButton;
      }

    }

  }

}
