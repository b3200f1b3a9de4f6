/*
 * Checkbox entry, off by default, that enables or disables folder E on the device through the
 * shared folder-enable logic in FolderEnabledBase.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderEEnabled : FolderEnabledBase
    {
        public FolderEEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_E, ConfigurationEntryIds.Instance.Device_FolderEEnabled, "DEVICE_FOLDER_E_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
