/*
 * Flat, serializable description of one configuration entry, filled in by
 * DeviceConfigurationSectionDto.Map from a model entry; DropdownItems and Options stay null until
 * that mapping sets them.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class DeviceConfigurationEntry
{
  public string? Id { get; set; } = null;
  public string? Caption { get; set; } = null;
  public bool IsForDeviceOnly { get; set; }
  public bool IsForGroupOnly { get; set; }

  public DeviceConfigurationEntryType Type { get; set; }
  public DeviceConfigurationValueType ValueType { get; set; }

  public List<DeviceConfigurationDropdownItem>? DropdownItems { get; set; } = null;

  public DeviceConfigurationEntryOptions? Options { get; set; } = null;
}
