/*
 * Base for a configuration section: an enum key and a caption fixed at construction, with each
 * subclass supplying its entries.
 */
using System.Collections.Generic;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public abstract class ConfigurationSection : IConfigurationSection
    {
        protected ConfigurationSection(SectionEnum sectionEnum, string caption)
        {
            SectionEnum = sectionEnum;
            Caption = caption;
        }

        public SectionEnum SectionEnum { get; }
        public string Caption { get; }
        public abstract IEnumerable<IConfigurationEntry> ConfigurationEntries { get; }
    }

}
