// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Tells whether a value comes from the group or from a single device.
    /// </summary>
    public enum DeviceConfigurationSourceEnum
    {
        Group = 0,
        Device = 1,
    }
}
