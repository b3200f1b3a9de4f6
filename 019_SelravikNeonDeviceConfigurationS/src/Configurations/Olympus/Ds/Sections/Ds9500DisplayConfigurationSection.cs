/*
 * Extends the shared DS display section for the DS9500. It yields every base entry unchanged, then
 * one extra entry that chooses which file information the job list view shows. The static helpers
 * build that entry's dropdown: date-time first, then work type, then ten option items, twelve
 * choices in all. Its value is read from and written to the device's
 * Advanced_Display_FileInformation setting.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    using System.Collections.Generic;
    using interop.OlyAudCom;
    using DeviceSettings = Model.OlympusDsDeviceSettings;
    using ConfigurationEntryValueDefinition = Model.ConfigurationEntryValueDefinition;
    using ValueDescriptionItem = Model.ValueDescriptionItem;
    using IConfigurationEntry = Model.IConfigurationEntry;
    using IValueDescriptionItem = Model.IValueDescriptionItem;
    using OlympusDsConfigurationEntry = Model.OlympusDsConfigurationEntry<interop.OlyAudCom.oaFileInformation>;
    using ConfigurationEntryIds = Model.ConfigurationEntryIds;

    public class Ds9500DisplayConfigurationSection : DsDisplayConfigurationSection
    {
        #region Entries
        
        /// <summary>
        /// This is a lazy iterator. Base entries pass through in order and unmodified, and a new
        /// list view entry is created and yielded last on each enumeration.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                foreach (var configurationEntry in base.ConfigurationEntries)
                {
                    yield return configurationEntry;
                }

                yield return new DisplayJobInformationListView();
            }
        }

        public class DisplayJobInformationListView : OlympusDsConfigurationEntry
        {
            public DisplayJobInformationListView()
                : base(ConfigurationEntryIds.Instance.Display_JobInformation_ListView, "DISPLAY_JOBINFORMATION_LISTVIEW",
                    ConfigurationEntryValueDefinition.CreateDropdown(CreateAllDropdownItems()))
            {
            }

            /// <summary>
            /// The order here is the dropdown order: the date-time item, the work type item, then
            /// option items 1 to 10. This gives twelve items, copied into the array that
            /// CreateDropdown takes.
            /// </summary>
            private static IValueDescriptionItem[] CreateAllDropdownItems()
            {
                var items = new List<IValueDescriptionItem>
                {
                    CreateDateTimeItem(),
                    CreateWorktypeItem()
                };

                items.AddRange(CreateOptionItems());

                return items.ToArray();
            }

            private static IValueDescriptionItem CreateDateTimeItem()
            {
                // This is the only item built with CreateDefaultItem; every other item in this
                // dropdown uses Create.
                return ValueDescriptionItem.CreateDefaultItem(oaFileInformation.OA_FILEINFORMATION_DATETIME, "DISPLAY_JOBINFORMATION_DATETIME");
            }

            private static IValueDescriptionItem CreateWorktypeItem()
            {
                // The caption key is passed through the named parameter resx, and no further
                // arguments follow.
                return ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_WORKTYPE, 
                    resx: "DISPLAY_JOBINFORMATION_JOBTYPE");
            }

            private static IEnumerable<IValueDescriptionItem> CreateOptionItems()
            {
                // Yields the ten option items in ascending order, each paired with its numbered
                // DISPLAY_JOBINFORMATION_OPTION_ITEM key.
                return new[]
                {
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM1, "DISPLAY_JOBINFORMATION_OPTION_ITEM_1"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM2, "DISPLAY_JOBINFORMATION_OPTION_ITEM_2"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM3, "DISPLAY_JOBINFORMATION_OPTION_ITEM_3"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM4, "DISPLAY_JOBINFORMATION_OPTION_ITEM_4"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM5, "DISPLAY_JOBINFORMATION_OPTION_ITEM_5"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM6, "DISPLAY_JOBINFORMATION_OPTION_ITEM_6"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM7, "DISPLAY_JOBINFORMATION_OPTION_ITEM_7"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM8, "DISPLAY_JOBINFORMATION_OPTION_ITEM_8"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM9, "DISPLAY_JOBINFORMATION_OPTION_ITEM_9"),
                    ValueDescriptionItem.Create(oaFileInformation.OA_FILEINFORMATION_OPTIONITEM10, "DISPLAY_JOBINFORMATION_OPTION_ITEM_10"),
                };
            }
            
            /// <summary>
            /// Writing and reading go through the one Advanced_Display_FileInformation property on
            /// OADvrSettings, with no conversion in either direction.
            /// </summary>
            protected override void WriteToDevice(DeviceSettings deviceSettings, oaFileInformation value)
            {
                deviceSettings.OADvrSettings.Advanced_Display_FileInformation = value;
            }

            protected override oaFileInformation ReadFromDevice(DeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_Display_FileInformation;
            }
        }
        
        #endregion
    }
}
