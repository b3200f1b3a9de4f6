/*
 * Finds a configuration entry by id across all sections, searched in section order, returning the
 * first match and throwing if none matches.
 */
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
    public static class ConfigurationSectionExtensions
    {
        public static IConfigurationEntry GetConfigurationEntry(this IEnumerable<IConfigurationSection> sections, string id) =>
            sections.SelectMany(s => s.ConfigurationEntries).First(e => e.Id == id);
    }
}
