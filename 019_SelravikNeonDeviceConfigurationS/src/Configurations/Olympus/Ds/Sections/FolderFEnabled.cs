/*
 * Checkbox entry, off by default, that enables or disables folder F on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderFEnabled : FolderEnabledBase
    {
        public FolderFEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_F, ConfigurationEntryIds.Instance.Device_FolderFEnabled, "DEVICE_FOLDER_F_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
