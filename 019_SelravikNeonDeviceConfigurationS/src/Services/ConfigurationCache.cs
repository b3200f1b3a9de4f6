/*
 * Caches each device type's configuration sections and builds lookups keyed by configuration entry
 * id. GetCachedSections is the single entry point to the shared concurrent dictionary: it calls
 * GetAllSections the first time a device type is requested and reuses that list afterwards. Every
 * other method reads through it. The dictionaries mapping an entry id to its section or to its
 * value source are rebuilt on every call rather than cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Services
{
    public static class ConfigurationCache
    {
        /// <summary>
        /// Static and shared by all callers, so it lives for the whole process. Each device type's
        /// section list is computed once and kept.
        /// </summary>
        private static readonly ConcurrentDictionary<DeviceTypeEnum, IReadOnlyList<IConfigurationSection>> _cachedSections =
            new ConcurrentDictionary<DeviceTypeEnum, IReadOnlyList<IConfigurationSection>>();

        public static Dictionary<string, SectionEnum> GetSectionsByConfigurationEntryIdDictionary(DeviceTypeEnum deviceType)
        {
            // ToDictionary throws ArgumentException if two entries share an Id, even when they sit
            // in different sections. Entry ids must therefore be unique across the whole device
            // type.
            return GetCachedSections(deviceType)
                .SelectMany(x => x.ConfigurationEntries.Select(e => (e.Id, x.SectionEnum)))
                .ToDictionary(x => x.Id, x => x.SectionEnum);
        }

        public static IConfigurationEntry GetConfigurationEntry(DeviceTypeEnum deviceType, string configurationEntryId)
        {
            return GetCachedSections(deviceType).GetConfigurationEntry(configurationEntryId);
        }

        public static SectionEnum GetSection(DeviceTypeEnum deviceType, string configurationEntryId)
        {
            // The whole map is rebuilt just to read one key. An unknown id throws
            // KeyNotFoundException rather than returning a default.
            return GetSectionsByConfigurationEntryIdDictionary(deviceType)[configurationEntryId];
        }

        /// <summary>
        /// Convenience overload that reads each DeviceConfigurationSource's Section and
        /// ConfigurationSource as the selectors.
        /// </summary>
        public static Dictionary<string, DeviceConfigurationSourceEnum> GetConfigurationSourcesDictionary(DeviceTypeEnum deviceType, IEnumerable<DeviceConfigurationSource> configurationSources) =>
            GetConfigurationSourcesDictionary(deviceType, configurationSources, x => x.Section, x => x.ConfigurationSource);

        public static IReadOnlyList<IConfigurationSection> GetCachedSections(DeviceTypeEnum deviceType) =>
            _cachedSections.GetOrAdd(deviceType, d => deviceType.GetAllSections());

        public static Dictionary<string, DeviceConfigurationSourceEnum> GetConfigurationSourcesDictionary<T>(DeviceTypeEnum deviceType, IEnumerable<T> configurationSources, Func<T, SectionEnum> sectionSelector, Func<T, DeviceConfigurationSourceEnum> selector)
        {
            return GetCachedSections(deviceType)
                .SelectMany(x => x.ConfigurationEntries.Select(e => (e.Id, x.SectionEnum, e.IsForDeviceOnly)))
                .ToDictionary(x => x.Id, x =>
                {
                    // Device-only entries resolve to Device whatever sources were supplied.
                    if (x.IsForDeviceOnly)
                    {
                        return DeviceConfigurationSourceEnum.Device;
                    }

                    // Only the first source whose section matches counts, so duplicates for one
                    // section are ignored. For example, sources [(A, Device), (A, Group)] give
                    // Device for every non-device-only entry in section A.
                    var configurationSource = configurationSources.FirstOrDefault(cs => sectionSelector(cs) == x.SectionEnum);

                    // A section with no supplied source defaults to Group.
                    return configurationSource == null ? DeviceConfigurationSourceEnum.Group : selector(configurationSource);
                });
        }
    }
}
