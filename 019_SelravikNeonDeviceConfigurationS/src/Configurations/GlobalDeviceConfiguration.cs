/*
 * Lists the three supported manufacturers and finds a device type by enum value, searching their
 * device types in that order, returning the first match and throwing InvalidOperationException
 * when none matches.
 */
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations {
  public class GlobalDeviceConfiguration {
    public IManufacturer[] Manufacturers { get; } = {Manufacturer.Philips, Manufacturer.Olympus, Manufacturer.OMSystem};

    public static IDeviceType GetDeviceTypeConfiguration(DeviceTypeEnum deviceType) {
      return new GlobalDeviceConfiguration().Manufacturers
        .SelectMany(x => x.DeviceTypes)
        .FirstOrDefault(x => x.DeviceTypeEnum == deviceType)
        ?? throw new System.InvalidOperationException($"device configuration not found for device type {deviceType}");
    }
  }
}
