// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Converts between the DS settings object in memory and a string value.
    /// </summary>
    public interface IOlympusDsDeviceReaderWriter
    {
        /// <summary>
        /// Sets to config passed in as OlympusDsDeviceSettings. Does not set on device.
        /// See OlympusDsDeviceSettings.Save method to actually save on device.
        /// </summary>
        void WriteToDevice(OlympusDsDeviceSettings deviceSettings, string value);

        /// <summary>
        /// Reads from config passed in as OlympusDsDeviceSettings. Does not read from device.
        /// </summary>
        string ReadFromDevice(OlympusDsDeviceSettings deviceSettings);
    }
}
