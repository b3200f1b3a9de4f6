/*
 * Dropdown entry choosing the device's default storage medium, removable or built-in, which is the
 * default. The value is read and written directly through the general menu media-type setting,
 * with no conversion.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class DefaultMemory : OlympusDsConfigurationEntry<oaMediaType>
    {
        /// <summary>
        /// The SD item's hidden state is tied to the SdCardSlot entry by its id, with false and the
        /// built-in media type passed as arguments. Only this SD item carries that setter; the
        /// built-in item has none.
        /// </summary>
        public DefaultMemory()
            : base(ConfigurationEntryIds.Instance.Device_DefaultMemory, "DEVICE_DEFAULT_MEMORY",
                ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(oaMediaType.OA_MEDIATYPE_REMOVABLE, "DEVICE_DEFAULT_MEMORY_SD", new ValueDescriptionItemOptions()
                        {IsHiddenSetter = IsHiddenSetter.CreateForCheckBox(ConfigurationEntryIds.Instance.Device_SdCardSlot, false, oaMediaType.OA_MEDIATYPE_BUILTIN)}),
                        ValueDescriptionItem.CreateDefaultItem(oaMediaType.OA_MEDIATYPE_BUILTIN, "DEVICE_DEFAULT_MEMORY_BUILT_IN")))
        {
        }

        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaMediaType value)
        {
            deviceSettings.OADvrSettings.Menu_General_MediaType = value;
        }

        protected override oaMediaType ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            return deviceSettings.OADvrSettings.Menu_General_MediaType;
        }
    }
}
