using PIA.DpmCtrlLib;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// The same contract for Philips DPM settings, using the DpmCtrlLib settings interface.
    /// </summary>
    public interface IPhilipsDpmDeviceReaderWriter
    {
        /// <summary>
        /// Sets to config passed in as IDPMDeviceSettings. Does not set on device.
        /// See Device_Operation.RecordingPlayingSettingsValid method to actually write to device.
        /// </summary>
        void WriteToDevice(IDPMDeviceSettings deviceSettings, string value);

        /// <summary>
        /// Reads from config passed in as IDPMDeviceSettings. Does not read from device.
        /// </summary>
        string ReadFromDevice(IDPMDeviceSettings deviceSettings);
    }
}
