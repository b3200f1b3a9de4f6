/*
 * Checkbox entry, off by default, that maps directly onto the device's advanced
 * enable-removable-media setting for both read and write. DefaultMemory links its SD option to
 * this entry's id through a hidden-state setter.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class SdCardSlot : OlympusDsConfigurationEntry<bool>
    {
        public SdCardSlot()
            : base(ConfigurationEntryIds.Instance.Device_SdCardSlot, "DEVICE_SDCARD_SLOT",
                ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }

        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
        {
            deviceSettings.OADvrSettings.Advanced_General_EnableRemovableMedia = value;
        }

        protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            return deviceSettings.OADvrSettings.Advanced_General_EnableRemovableMedia;
        }
    }
}
