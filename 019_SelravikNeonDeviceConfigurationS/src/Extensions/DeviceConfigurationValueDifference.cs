/*
 * Holds two configuration values side by side so they can be passed around as one compared pair.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
  using Selravik.Neon.DeviceConfiguration.Shared.Model;

  public class DeviceConfigurationValueDifference
  {
    public DeviceConfigurationValue Value { get; set; }

    public DeviceConfigurationValue OtherValue { get; set; }
  }
}
