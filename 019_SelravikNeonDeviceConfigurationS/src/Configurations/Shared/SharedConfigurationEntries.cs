/*
 * Holds configuration entries that device types can share: a reset checkbox and an
 * inventory-number text box. Both entries are flagged as device-only in their constructors. Both
 * also report that they cannot be read from a device and that they need special handling on the
 * client.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Shared
{
    public static class SharedConfigurationEntries
    {
        public class Reset : ConfigurationEntry<bool>
        {
            public Reset()
                : base(ConfigurationEntryIds.Instance.DeviceSpecific.Device_Reset,
                       "DEVICE_RESET",
                       ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
                IsForDeviceOnly = true;
            }

            public override bool CanReadFromDevice
            {
                get
                {
                    return false;
                }
            }

            public override bool HasSpecialHandlingOnClient
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Carries the same three flags as Reset but holds a string typed into an input box,
        /// created with no preset value.
        /// </summary>
        public class InventoryNumber : ConfigurationEntry<string>
        {
            public InventoryNumber()
                : base(ConfigurationEntryIds.Instance.DeviceSpecific.Device_InventoryNumber,
                       "DEVICE_INVENTORY_NUMBER",
                       ConfigurationEntryValueDefinition.CreateInputBox())
            {
                IsForDeviceOnly = true;
            }

            public override bool CanReadFromDevice
            {
                get
                {
                    return false;
                }
            }

            public override bool HasSpecialHandlingOnClient
            {
                get
                {
                    return true;
                }
            }
        }
    }
}
