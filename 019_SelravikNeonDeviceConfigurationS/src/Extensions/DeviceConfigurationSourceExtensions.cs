/*
 * Picks the source record for the section that a configuration value belongs to on a given device
 * type.
 */
using System.Collections.Generic;
using System.Linq;

using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  public static class DeviceConfigurationSourceExtensions
  {
    public static DeviceConfigurationSource GetSourceByConfigurationValue(
        this IEnumerable<DeviceConfigurationSource> sources,
        DeviceConfigurationValue configurationValue,
        DeviceTypeEnum deviceType)
    {
      var section = configurationValue.GetSection(deviceType);

      // Single throws when no source, or more than one, carries that section.
      return sources.Single(s => s.Section == section);
    }
  }
}
