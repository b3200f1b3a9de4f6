/*
 * Checkbox entry, off by default, that enables or disables folder B on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderBEnabled : FolderEnabledBase
    {
        public FolderBEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_B, ConfigurationEntryIds.Instance.Device_FolderBEnabled, "DEVICE_FOLDER_B_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
