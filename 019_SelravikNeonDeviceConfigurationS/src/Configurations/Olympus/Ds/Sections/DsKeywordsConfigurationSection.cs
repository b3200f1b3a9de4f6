/*
 * Defines the keywords settings section for Olympus DS devices. It exposes two checkbox entries
 * that both default to true. One maps to the author list selection prompt flag in the device's
 * OADvrSettings, and the other maps to the worktype list selection prompt flag. Each entry reads
 * its flag through ReadFromDevice and writes it through WriteToDevice.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    using System.Collections.Generic;

    using Selravik.Neon.DeviceConfiguration.Shared.Model;

    public abstract class DsKeywordsConfigurationSection : ConfigurationSection
    {
        protected DsKeywordsConfigurationSection()
            : base(SectionEnum.Keywords, "KEYWORDS_SECTION")
        {
        }

        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            // This is an iterator, so every enumeration builds new entry instances, and state held
            // by one enumeration's objects is not shared with the next.
            get
            {
                yield return new SelectAuthorAtPowerOn();
                yield return new SelectJobTypeOnNewRecordings();
            }
        }

        public class SelectAuthorAtPowerOn : OlympusDsConfigurationEntry<bool>
        {
            public SelectAuthorAtPowerOn()
                : base(ConfigurationEntryIds.Instance.Keyword_SelectAuthorAtPowerOn, "KEYWORDS_SELECT_AUTHOR_AT_POWER_ON", ConfigurationEntryValueDefinition.CreateCheckbox(true, null, null, null))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
            {
                // Stores the checkbox value directly in the author list prompt flag, with no
                // conversion.
                deviceSettings.OADvrSettings.Advanced_AuthorList_SelectionPrompt = value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_AuthorList_SelectionPrompt;
            }
        }

        public class SelectJobTypeOnNewRecordings : OlympusDsConfigurationEntry<bool>
        {
            public SelectJobTypeOnNewRecordings()
                : base(ConfigurationEntryIds.Instance.Keyword_SelectJobTypeOnNewRecordings, "KEYWORDS_SELECT_JOBTYPE_ON_NEW_RECORDINGS", ConfigurationEntryValueDefinition.CreateCheckbox(true, null, null, null))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
            {
                // The job type choice is kept in the worktype list prompt flag.
                deviceSettings.OADvrSettings.Advanced_WorktypeList_SelectionPrompt = value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_WorktypeList_SelectionPrompt;
            }
        }
    }
}
