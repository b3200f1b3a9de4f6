/*
 * Mutable data record pairing a numeric id and description with a device type.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class DeviceGroup : IDeviceGroup
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public IDeviceType DeviceType { get; set; }
    }
}
