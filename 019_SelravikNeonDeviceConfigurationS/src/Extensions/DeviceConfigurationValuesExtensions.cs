/*
 * Answers questions about a single configuration value by looking up its entry definition in
 * ConfigurationCache, using the device type and the value's entry id. Each method does one lookup
 * and returns one fact from it: the typed value, the device-only flag, the readable flag, the
 * section, or whether an update is forced. The same entry id can therefore give different answers
 * for different device types.
 */
using System.Collections.Generic;
using Selravik.Core.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;

namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  public static class DeviceConfigurationValuesExtensions
  {
    public static object GetValue(
        this DeviceConfigurationValue configurationValue,
        DeviceTypeEnum deviceType)
    {
      var configurationEntry = ConfigurationCache
          .GetConfigurationEntry(deviceType, configurationValue.ConfigurationEntryId);

      // The stored value is text, and the entry's ValueType picks the type it is parsed into, so
      // the result comes back boxed as object.
      return configurationValue.Value.Parse(configurationEntry.ValueType);
    }

    public static bool IsForDeviceOnly(
        this DeviceConfigurationValue configurationValue,
        DeviceTypeEnum deviceType)
    {
      var configurationEntry = ConfigurationCache
          .GetConfigurationEntry(deviceType, configurationValue.ConfigurationEntryId);

      return configurationEntry.IsForDeviceOnly;
    }

    public static bool CanReadFromDevice(
        this DeviceConfigurationValue configurationValue,
        DeviceTypeEnum deviceType)
    {
      var configurationEntry = ConfigurationCache
          .GetConfigurationEntry(deviceType, configurationValue.ConfigurationEntryId);

      return configurationEntry.CanReadFromDevice;
    }

    public static SectionEnum GetSection(
        this DeviceConfigurationValue configurationValue,
        DeviceTypeEnum deviceType)
    {
      // Asks the cache for the section directly instead of reading it off the entry.
      return ConfigurationCache
          .GetSection(deviceType, configurationValue.ConfigurationEntryId);
    }

    public static bool IsForcedUpdate(
        this DeviceConfigurationValue configurationValue,
        IEnumerable<DeviceConfigurationValue> deviceConfigurationValues,
        DeviceTypeEnum deviceType)
    {
      var configurationEntry = ConfigurationCache
          .GetConfigurationEntry(deviceType, configurationValue.ConfigurationEntryId);

      // The decision is left to the entry and may depend on the other device values passed in.
      return configurationEntry.IsForcedUpdate(deviceConfigurationValues);
    }
  }
}
