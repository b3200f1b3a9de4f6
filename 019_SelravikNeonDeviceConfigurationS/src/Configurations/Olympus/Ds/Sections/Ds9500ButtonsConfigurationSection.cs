/*
 * Extends the shared DS buttons section for the DS9500. While it enumerates the base entries, it
 * rewrites the dropdown choices of the stop-related button entries. It then appends three entries
 * that set the F1, F2 and F3 buttons' function in list mode. The rewrite swaps the folder choice
 * for a list choice, also adds a send choice to Stop entries, and makes list the default for the
 * F1 variants. The three appended entries share the List base, which holds the dropdown and the
 * device read and write calls.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    using System.Collections.Generic;
    using interop.OlyAudCom;
    using Core.Extensions;
    using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
    using DeviceSettings = Model.OlympusDsDeviceSettings;
    using ConfigurationEntryValueDefinition = Model.ConfigurationEntryValueDefinition;
    using ValueDescriptionItem = Model.ValueDescriptionItem;
    using IConfigurationEntry = Model.IConfigurationEntry;
    using OlympusDsConfigurationEntry = Model.OlympusDsConfigurationEntry<interop.OlyAudCom.oaDvrFunctionID>;
    using ConfigurationEntryIds = Model.ConfigurationEntryIds;
    using IValueDescriptionItem = Model.IValueDescriptionItem;
    
    public class Ds9500ButtonsConfigurationSection : DsButtonsConfigurationSection
    {
        #region Entries
        
        /// <summary>
        /// This is a lazy iterator, so the edits below run only when a caller enumerates it.
        /// Matching entries are changed in place just before they are yielded, and the three list
        /// entries always come after every base entry.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                foreach (var configurationEntry in base.ConfigurationEntries)
                {
                    if (configurationEntry is DsButtonsConfigurationSection.StopNewEmptyFile)
                    {
                        // Only the F1 variant also gets list as its default. Other
                        // StopNewEmptyFile entries keep their base default and only have the
                        // folder choice swapped out.
                        var setDefaultValueToList = configurationEntry is DsButtonsConfigurationSection.F1ButtonStopNewEmptyFile;
                        ReplaceFolderWithList(configurationEntry, setDefaultValueToList);
                    }

                    if (configurationEntry is DsButtonsConfigurationSection.Stop)
                    {
                        // Stop entries get the same folder-to-list swap plus a send choice. As
                        // above, list becomes the default only for the F1 variant.
                        var setDefaultValueToList = configurationEntry is DsButtonsConfigurationSection.F1ButtonStop;
                        ReplaceFolderWithList(configurationEntry, setDefaultValueToList);
                        AddSend(configurationEntry);
                    }

                    yield return configurationEntry;
                }

                yield return new F1ButtonList();

                yield return new F2ButtonList();

                yield return new F3ButtonList();
            }
        }
        
        /// <summary>
        /// Finds the item whose value, cast to oaDvrFunctionID, is the folder function and puts a
        /// list item captioned BUTTONS_SMART_LIST in its place. The default is set only after the
        /// swap, so the list value is already among the items when it becomes the default.
        /// </summary>
        private void ReplaceFolderWithList(IConfigurationEntry configurationEntry, bool setDefaultValueToList)
        {
            var items = configurationEntry.ValueDefinition.Items;
            items.Replace(i => (oaDvrFunctionID) i.Value == oaDvrFunctionID.OA_DVR_FUNCID_FOLDER, ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_LIST, "BUTTONS_SMART_LIST"));

            if (setDefaultValueToList)
            {
                configurationEntry.ValueDefinition.SetDefaultValue(oaDvrFunctionID.OA_DVR_FUNCID_LIST);
            }
        }
        
        /// <summary>
        /// Inserts a send item captioned BUTTONS_SMART_SEND right after the item whose value is the
        /// priority function, so the two sit next to each other in the dropdown.
        /// </summary>
        private void AddSend(IConfigurationEntry configurationEntry)
        {
            var items = configurationEntry.ValueDefinition.Items;
            items.InsertAfter(i => (oaDvrFunctionID) i.Value == oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY, ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_SEND, "BUTTONS_SMART_SEND"));

        }
        #endregion
        
        /// <summary>
        /// F1 drives button FUNC_A with list as its default. F2 and F3 below follow the same
        /// pattern, with FUNC_B defaulting to filter and FUNC_C to send.
        /// </summary>
        public class F1ButtonList : List
        {
            public F1ButtonList()
                : base(ConfigurationEntryIds.Instance.Buttons_F1Button_List, oaButtonID.OA_BUTTONID_FUNC_A, oaDvrFunctionID.OA_DVR_FUNCID_LIST)
            {
            }
        }

        public class F2ButtonList : List
        {
            public F2ButtonList()
                : base(ConfigurationEntryIds.Instance.Buttons_F2Button_List,
                    oaButtonID.OA_BUTTONID_FUNC_B,
                    oaDvrFunctionID.OA_DVR_FUNCID_FILTER)
            {
            }
        }

        public class F3ButtonList : List
        {
            public F3ButtonList()
                : base(ConfigurationEntryIds.Instance.Buttons_F3Button_List, oaButtonID.OA_BUTTONID_FUNC_C, oaDvrFunctionID.OA_DVR_FUNCID_SEND)
            {
            }
        }

        /// <summary>
        /// Base for the three list-mode entries. All of them share the caption BUTTONS_LIST_BUTTON
        /// and one dropdown of twelve functions, from list through disabled. The subclass supplies
        /// the id, the physical button and the default, and the same defaultValue is passed to
        /// every item's Create call.
        /// </summary>
        public abstract class List : OlympusDsConfigurationEntry
        {
            /// <summary>
            /// The button whose list-mode function this entry reads and writes. It is set once in
            /// the constructor.
            /// </summary>
            private readonly oaButtonID _button;

            protected List(string id, oaButtonID button, oaDvrFunctionID defaultValue)
                : base(id, caption: "BUTTONS_LIST_BUTTON", valueDefinition: ConfigurationEntryValueDefinition.CreateDropdown(
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_LIST, "BUTTONS_SMART_LIST", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILTER, "BUTTONS_SMART_FILTER", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PRIORITY, "BUTTONS_SMART_TOGGLE_PRIORITY", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_SEND, "BUTTONS_SMART_SEND", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_INFORMATION, "BUTTONS_SMART_JOB_INFORMATION", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_PENDING, "BUTTONS_SMART_PENDING", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILE_LOCK, "BUTTONS_SMART_FILE_LOCK", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FILE_COPY, "BUTTONS_SMART_FILE_COPY", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_FOLDER_COPY, "BUTTONS_SMART_FOLDER_COPY", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_ALL_COPY, "BUTTONS_SMART_ALL_COPY", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_AUTO_VR, "BUTTONS_SMART_SPEECH_RECOGNITION", defaultValue),
                    ValueDescriptionItem.Create(oaDvrFunctionID.OA_DVR_FUNCID_DISABLE, "BUTTONS_SMART_DISABLED", defaultValue)
                    ))
            {
                _button = button;
            }

            protected override void WriteToDevice(DeviceSettings deviceSettings, oaDvrFunctionID value)
            {
                // Writes the value into the list-mode function slot of _button. ReadFromDevice
                // uses the same button and the same mode.
                deviceSettings.OADvrSettings.set_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_LIST, value);
            }

            protected override oaDvrFunctionID ReadFromDevice(DeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.get_Advanced_FunctionButton_Function(_button, oaFunctionButtonMode.OA_FUNCBUTTON_MODE_LIST);
            }
        }
    }
}
