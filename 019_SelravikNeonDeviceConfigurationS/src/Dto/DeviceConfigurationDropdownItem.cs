/*
 * Carries one dropdown choice: its caption, the value it stands for, and its option flags.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Dto
{
  public class DeviceConfigurationDropdownItem
  {
    public string Caption { get; set; } = null!;
    public string Value { get; set; } = null!;
    public DeviceConfigurationDropdownItemOptions Options { get; set; } = null!;
  }
}
