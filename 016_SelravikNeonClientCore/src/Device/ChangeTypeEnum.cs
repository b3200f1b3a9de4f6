/*
 * Tells whether a write changed the configuration value on the device.
 */
namespace Selravik.Neon.Client.Core.Device
{
    public enum ChangeTypeEnum
    {
        ValueChangedOnDevice,
        ValueIsSameAsOnDevice
    }
}
