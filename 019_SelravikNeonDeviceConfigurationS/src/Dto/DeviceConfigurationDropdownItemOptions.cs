/*
 * Groups the settings of one dropdown choice: a default-value flag and three arrays of setters for
 * the default value, the enabled state and the hidden state. Each array starts empty, so an object
 * initializer may leave it out.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Dto
{
  public class DeviceConfigurationDropdownItemOptions
  {
    public bool IsDefaultValue { get; init; }
    public DeviceConfigurationDropdownItemOptionsDefaultValueSetter[] DefaultValueSetters { get; init; } = System.Array.Empty<DeviceConfigurationDropdownItemOptionsDefaultValueSetter>();
    public DeviceConfigurationDropdownItemOptionsIsEnabledSetter[] IsEnabledSetters { get; init; } = System.Array.Empty<DeviceConfigurationDropdownItemOptionsIsEnabledSetter>();
    public DeviceConfigurationDropdownItemOptionsIsHiddenSetter[] IsHiddenSetters { get; init; } = System.Array.Empty<DeviceConfigurationDropdownItemOptionsIsHiddenSetter>();
  }
}
