/*
 * Holds configuration values as three sequences: target values, group target values and
 * configuration sources. Each starts as an empty sequence, so readers meet null only if a caller
 * assigns it.
 */
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class DeviceConfigurationValuesDto
{
  public IEnumerable<DeviceConfigurationValue> TargetValues { get; set; } = Enumerable.Empty<DeviceConfigurationValue>();
  public IEnumerable<DeviceConfigurationValue> GroupTargetValues { get; set; } = Enumerable.Empty<DeviceConfigurationValue>();
  public IEnumerable<DeviceConfigurationSource> ConfigurationSources { get; set; } = Enumerable.Empty<DeviceConfigurationSource>();
}
