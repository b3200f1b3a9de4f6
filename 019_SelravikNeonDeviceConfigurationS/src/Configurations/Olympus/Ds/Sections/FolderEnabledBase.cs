/*
 * Base for the per-folder enable checkboxes. The folder is passed on to FolderConfigurationBase,
 * and the bool is converted to and from that folder's VariantBool enable field.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public abstract class FolderEnabledBase : FolderConfigurationBase<bool>
    {
        protected FolderEnabledBase(oaDeviceFolder folder, string id, string caption, IConfigurationEntryValueDefinition valueDefinition)
            : base(folder, id, caption, valueDefinition)
        {
        }

        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
        {
            SetFolderProperty(deviceSettings, x =>
            {
                // The lambda receives the folder's current properties and changes only enable. It
                // returns them so SetFolderProperty gets the edited value.
                x.enable = value ? VariantBool.True : VariantBool.False;
                return x;
            });
        }

        protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            // Only VariantBool.True counts as enabled; any other stored value reads as false.
            return GetFolderProperties(deviceSettings).enable == VariantBool.True;
        }
    }
}
