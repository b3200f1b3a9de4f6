/*
 * Dropdown entry for the device's USB mode, mapped directly onto the general menu USB-mode
 * setting. It offers two values: mode 4 with the composite caption, and mode 1 with the storage
 * caption, which is the default.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class UsbClass : OlympusDsConfigurationEntry<oaUSBModes>
    {
        public UsbClass()
            : base(ConfigurationEntryIds.Instance.Device_UsbClass, "DEVICE_USB_CLASS",
                ConfigurationEntryValueDefinition.CreateDropdown(
                    ValueDescriptionItem.Create(oaUSBModes.OA_USB_MODES_MODE4, "DEVICE_USB_CLASS_COMPOSITE"),
                    ValueDescriptionItem.CreateDefaultItem(oaUSBModes.OA_USB_MODES_MODE1, "DEVICE_USB_CLASS_STORAGE")))
        {
        }

        /// <summary>
        /// Stores the value as given, and ReadFromDevice reads the same field. Only modes 1 and 4
        /// match an item in this dropdown.
        /// </summary>
        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaUSBModes value)
        {
            deviceSettings.OADvrSettings.Menu_General_USBMode = value;
        }

        protected override oaUSBModes ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            return deviceSettings.OADvrSettings.Menu_General_USBMode;
        }
    }
}
