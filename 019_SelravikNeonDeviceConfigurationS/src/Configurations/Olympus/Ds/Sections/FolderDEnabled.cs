/*
 * Checkbox entry, off by default, that enables or disables folder D on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderDEnabled : FolderEnabledBase
    {
        public FolderDEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_D, ConfigurationEntryIds.Instance.Device_FolderDEnabled, "DEVICE_FOLDER_D_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
