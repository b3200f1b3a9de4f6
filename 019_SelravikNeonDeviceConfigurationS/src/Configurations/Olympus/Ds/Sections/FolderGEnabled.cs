/*
 * Checkbox entry, off by default, that enables or disables folder G on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderGEnabled : FolderEnabledBase
    {
        public FolderGEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_G, ConfigurationEntryIds.Instance.Device_FolderGEnabled, "DEVICE_FOLDER_G_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
