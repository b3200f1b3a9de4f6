/*
 * Checkbox entry, on by default, with no device field behind it. CanReadFromDevice is false and
 * HasSpecialHandlingOnClient is true. Unlike the other entries here, it extends ConfigurationEntry
 * directly and defines no read or write.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class SyncComputerTime : ConfigurationEntry<bool>
    {
        public SyncComputerTime()
            : base(ConfigurationEntryIds.Instance.Device_SyncComputerTime, "DEVICE_SYNC_COMPUTER_TIME", ConfigurationEntryValueDefinition.CreateCheckbox(true))
        {
        }

        public override bool CanReadFromDevice
        {
            get { return false; }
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
