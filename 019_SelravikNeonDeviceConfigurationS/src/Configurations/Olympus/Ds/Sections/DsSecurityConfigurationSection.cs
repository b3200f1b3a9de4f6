/*
 * Builds the security section shared by the DS models. It registers under SectionEnum.Security
 * with the caption key "SECURITY_SECTION" and offers one checkbox entry that maps the
 * author-filter flag in the device settings. The section is abstract, so each model supplies its
 * own subclass and gets this entry list unchanged.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public abstract class DsSecurityConfigurationSection : ConfigurationSection
    {
        protected DsSecurityConfigurationSection()
            : base(SectionEnum.Security, "SECURITY_SECTION")
        {
        }

        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new FilterJobsByAuthor();
            }
        }

        public class FilterJobsByAuthor : OlympusDsConfigurationEntry<bool>
        {
            public FilterJobsByAuthor()
                : base(ConfigurationEntryIds.Instance.Security_FilterJobsByAuthor,
                       "SECURITY_FILTER_JOBS_BY_AUTHOR",
                       ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings,
                                                  bool value)
            {
                // The checkbox value maps straight onto the author-list selection prompt filter
                // flag with no conversion. ReadFromDevice returns the same property, so a write
                // followed by a read round-trips the value.
                deviceSettings.OADvrSettings.Advanced_AuthorList_SelectionPrompt_EnableFilter =
                    value;
            }

            protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_AuthorList_SelectionPrompt_EnableFilter;
            }
        }
    }
}
