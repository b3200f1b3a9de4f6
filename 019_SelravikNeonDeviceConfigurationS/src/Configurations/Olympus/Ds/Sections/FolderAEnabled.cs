/*
 * Checkbox entry for folder A, handled through FolderEnabledBase. It is the only folder whose
 * enable checkbox starts checked; folders B to G default to off.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class FolderAEnabled : FolderEnabledBase
    {
        public FolderAEnabled()
            : base(oaDeviceFolder.OA_DEVICE_FOLDER_A, ConfigurationEntryIds.Instance.Device_FolderAEnabled, "DEVICE_FOLDER_A_ENABLED", ConfigurationEntryValueDefinition.CreateCheckbox(true))
        {
        }
    }
}
