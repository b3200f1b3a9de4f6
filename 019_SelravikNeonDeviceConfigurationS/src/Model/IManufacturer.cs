// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// A manufacturer's display description and the device types it offers.
    /// </summary>
    public interface IManufacturer
    {
        string Description { get; }

        IDeviceType[] DeviceTypes { get; }
    }
}
