/*
 * Root of the DTO tree: each manufacturer is mapped, which in turn maps its device types and their
 * sections. An optional default device type from the caller is attached as is.
 */
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Configurations;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class GlobalDeviceConfigurationDto
{
  public ManufacturerDto[] Manufacturers { get; set; }
  public DeviceTypeEnum? DefaultDeviceType { get; set; }

  public static GlobalDeviceConfigurationDto Map(GlobalDeviceConfiguration configuration, DeviceTypeEnum? defaultDeviceType = null)
  {
    var dto = new GlobalDeviceConfigurationDto();
    dto.Manufacturers = configuration.Manufacturers.Select(ManufacturerDto.Map).ToArray();
    dto.DefaultDeviceType = defaultDeviceType;
    return dto;
  }
}
