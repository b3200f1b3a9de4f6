/*
 * Navigates from a device type to its configuration sections and entries by scanning every
 * manufacturer's device types for a matching enum value. Overloads without a manufacturer array
 * create a new GlobalDeviceConfiguration on each call and use its manufacturers. Source creation
 * reads its sections from ConfigurationCache instead.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  using System.Collections.Generic;
  using System.Linq;

  using Selravik.Neon.DeviceConfiguration.Shared.Configurations;
  using Selravik.Neon.DeviceConfiguration.Shared.Model;
  using Selravik.Neon.DeviceConfiguration.Shared.Services;

  public static class DeviceTypeEnumExtensions
  {
    public static IConfigurationSection GetSection(
        this DeviceTypeEnum deviceTypeEnum,
        SectionEnum section) => deviceTypeEnum.GetSection(section, new GlobalDeviceConfiguration().Manufacturers);

    public static IConfigurationSection GetSection(
        this DeviceTypeEnum deviceTypeEnum,
        SectionEnum section,
        IManufacturer[] manufacturers)
    {
      // Single throws when the section is absent or appears more than once across the matching
      // device types.
      return deviceTypeEnum.GetAllSections(manufacturers).Single(s => s.SectionEnum == section);
    }

    public static IReadOnlyList<IConfigurationSection> GetAllSections(this DeviceTypeEnum deviceTypeEnum) =>
        deviceTypeEnum.GetAllSections(new GlobalDeviceConfiguration().Manufacturers);

    public static IReadOnlyList<IConfigurationSection> GetAllSections(
        this DeviceTypeEnum deviceTypeEnum,
        IManufacturer[] manufacturers)
    {
      // If several manufacturers define the same device type, their sections are concatenated in
      // manufacturer order.
      return manufacturers.SelectMany(m => m.DeviceTypes)
          .Where(d => d.DeviceTypeEnum == deviceTypeEnum).SelectMany(d => d.Sections).ToList();
    }

    public static IReadOnlyList<IConfigurationEntry> GetAllConfigurationEntries(this DeviceTypeEnum deviceTypeEnum)
    {
      // Flattens the entries of all sections, keeping section order.
      return deviceTypeEnum.GetAllSections().SelectMany(s => s.ConfigurationEntries).ToList();
    }

    public static DeviceConfigurationSource[] CreateConfigurationSourcesForAllSections(
        this DeviceTypeEnum deviceType,
        DeviceConfigurationSourceEnum source,
        System.DateTime now)
    {
      // Creates one source per cached section, all stamped with the same now value.
      return ConfigurationCache.GetCachedSections(deviceType)
          .Select(x => new DeviceConfigurationSource(x.SectionEnum, source, now)).ToArray();
    }
  }
}
