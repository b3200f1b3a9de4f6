/*
 * Tells whether a device was found at startup or connected later.
 */
namespace Selravik.Neon.Client.Core.Device
{
    public enum DevicePluggedInType
    {
        OnStartup,
        OnRuntime
    }
}
