/*
 * Maps a model manufacturer to a DTO holding its description and an array of its device types,
 * each converted eagerly through DeviceTypeDto.Map.
 */
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class ManufacturerDto
{
  public string Description { get; set; } = null!;
  public DeviceTypeDto[] DeviceTypes { get; set; } = null!;

  public static ManufacturerDto Map(IManufacturer manufacturer)
  {
    var dto = new ManufacturerDto
    {
      Description = manufacturer.Description,
      DeviceTypes = manufacturer.DeviceTypes.Select(x => DeviceTypeDto.Map(x)).ToArray(),
    };
    return dto;
  }
}
