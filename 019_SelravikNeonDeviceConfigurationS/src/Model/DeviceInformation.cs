/*
 * Holds a device's mapped type, if any, and whether its configuration is supported.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class DeviceInformation
    {
        public DeviceTypeEnum? DeviceType { get; set; }
        public bool IsDeviceConfigurationSupported { get; set; }
    }
}
