/*
 * Checkbox entry, off by default, that enables or disables folder C on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderCEnabled : FolderEnabledBase
    {
        public FolderCEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_C, ConfigurationEntryIds.Instance.Device_FolderCEnabled, "DEVICE_FOLDER_C_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
