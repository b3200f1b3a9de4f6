/*
 * Contract for a captioned group of configuration entries, identified by a SectionEnum value.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IConfigurationSection
    {
        string Caption { get; }

        IEnumerable<IConfigurationEntry> ConfigurationEntries { get; }

        SectionEnum SectionEnum { get; }
    }
}
