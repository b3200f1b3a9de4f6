using PIA.DpmCtrlLib;
using Selravik.Core.Helpers;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Configuration entry to be read and written from and to Philips DPM device.
    /// </summary>
    /// <typeparam name="TValue">Type of returning value</typeparam>
    public abstract class PhilipsDpmConfigurationEntry<TValue> : ConfigurationEntry<TValue>, IPhilipsDpmDeviceReaderWriter
    {
        protected PhilipsDpmConfigurationEntry(string id, string caption, IConfigurationEntryValueDefinition valueDefinition) : base(id, caption, valueDefinition)
        {
        }

        /// <summary>
        /// This method is supposed to write <paramref name="value"/> to concrete Philips Device.
        /// </summary>
        /// <remarks>
        /// If the concrete configuration entry is not applicable to device, then the method should do nothing.
        /// </remarks>
        protected abstract void WriteToDevice(IDPMDeviceSettings deviceSettings, TValue value);
        
        /// <summary>
        /// This method reads value from IDeviceSettings and returns it casted to TValue
        /// </summary>
        protected abstract TValue ReadFromDevice(IDPMDeviceSettings deviceSettings);
        
        /// <summary>
        /// As with the Olympus entry, parsing happens first, so a bad string never reaches
        /// WriteToDevice.
        /// </summary>
        void IPhilipsDpmDeviceReaderWriter.WriteToDevice(IDPMDeviceSettings deviceSettings, string value)
        {
            TValue valueConverted = value.Parse<TValue>();
            WriteToDevice(deviceSettings, valueConverted);
        }

        string IPhilipsDpmDeviceReaderWriter.ReadFromDevice(IDPMDeviceSettings deviceSettings)
        {
            TValue deviceValue = ReadFromDevice(deviceSettings);
            // A null value read from the device becomes an empty string.
            return deviceValue?.ToString() ?? string.Empty;
        }
    }
}
