/*
 * Maps a model device type to a DTO that carries its description and enum value, and maps every
 * section with isDevice true so that device-only entries are kept.
 */
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class DeviceTypeDto
{
  public static DeviceTypeDto Map(IDeviceType deviceType)
  {
    return new DeviceTypeDto
    {
      Description = deviceType.Description,
      Sections = deviceType.Sections.Select(x => DeviceConfigurationSectionDto.Map(x, true)).ToArray(),
      DeviceTypeEnum = deviceType.DeviceTypeEnum,
    };
  }

  public string Description { get; set; } = null!;
  public DeviceConfigurationSectionDto[] Sections { get; set; } = null!;

  public DeviceTypeEnum? DeviceTypeEnum { get; set; }
}
