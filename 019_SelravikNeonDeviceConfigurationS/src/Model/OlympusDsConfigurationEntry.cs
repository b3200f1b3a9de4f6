/*
 * Bridges typed Olympus DS configuration entries to a string-based reader/writer interface, and
 * holds the device objects and cache they work against. The explicit interface methods parse an
 * incoming string into TValue before calling the subclass's typed write. They also turn the typed
 * read back into a string. OlympusDsDeviceSettings carries the device, its settings object and a
 * cache that entries can share. ReInit replaces all three together, so cached values from a
 * previous device are dropped.
 */
using System.Collections.Generic;
using interop.OlyAudCom;
using Selravik.Core.Helpers;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public abstract class OlympusDsConfigurationEntry<TValue> : ConfigurationEntry<TValue>, IOlympusDsDeviceReaderWriter
    {
        protected OlympusDsConfigurationEntry(string id, string caption, IConfigurationEntryValueDefinition valueDefinition)
            : base(id, caption, valueDefinition)
        {
        }

        protected abstract void WriteToDevice(OlympusDsDeviceSettings deviceSettings, TValue value);
        protected abstract TValue ReadFromDevice(OlympusDsDeviceSettings deviceSettings);

        /// <summary>
        /// Conversion from string uses the Parse&lt;TValue&gt; helper before the abstract typed
        /// write; the subclass only ever sees an already-typed value.
        /// </summary>
        void IOlympusDsDeviceReaderWriter.WriteToDevice(OlympusDsDeviceSettings deviceSettings, string value)
        {
            var valueConverted = value.Parse<TValue>();
            WriteToDevice(deviceSettings, valueConverted);
        }

        string IOlympusDsDeviceReaderWriter.ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            TValue deviceValue = ReadFromDevice(deviceSettings);
            // A null typed read becomes an empty string, so this interface never returns null.
            return deviceValue?.ToString() ?? string.Empty;
        }
    }


    public class OlympusDsDeviceSettings
    {
        public IOADvrDevice OADvrDevice { get; set; } = null;
        public IOADvrSettings3 OADvrSettings { get; set; } = null;
        public OlympusDsDeviceSettingsCache SettingsCache { get; private set; } = new OlympusDsDeviceSettingsCache();

        /// <summary>
        /// Swapping devices must go through here rather than the two setters alone, because this is
        /// what discards the old cache.
        /// </summary>
        public void ReInit(IOADvrDevice oADvrDevice, IOADvrSettings3 oADvrSettings)
        {
            OADvrDevice = oADvrDevice;
            OADvrSettings = oADvrSettings;
            SettingsCache = new OlympusDsDeviceSettingsCache();
        }
    }

    public class OlympusDsDeviceSettingsCache
    {
        public oaDisplayItem? DisplayUpperAreaOldValue { get; set; } = null;
        public oaDisplayItem? DisplayLowerAreaOldValue { get; set; } = null;
        public oaRecordingFormats? RecordingFormat { get; set; } = null;
        public oaDSSModes? DssFormat { get; set; } = null;

        /// <summary>
        /// Returns null when nothing has been stored for the button, so callers can tell an unread
        /// value from a stored one.
        /// </summary>
        public oaDvrFunctionID? GetRecordButton(oaButtonID button) => _recordButton.TryGetValue(button, out oaDvrFunctionID value) ? value : null;
        /// <summary>
        /// Overwrites any earlier value stored for the same button.
        /// </summary>
        public void SetRecordButton(oaButtonID button, oaDvrFunctionID value) => _recordButton[button] = value;

        readonly Dictionary<oaButtonID, oaDvrFunctionID> _recordButton = new();
    }
}
