/*
 * Dropdown entry that picks which recordings the device downloads: all files, the default, or
 * finished files only. The choice maps directly onto the advanced dictation download-file-type
 * setting in both directions.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class DownloadFiles : OlympusDsConfigurationEntry<oaDownloadFileTypes>
    {
        public DownloadFiles()
            : base(ConfigurationEntryIds.Instance.Device_DownloadFiles, "DEVICE_DOWNLOAD_FILES_ODMS_ONLY",
                ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(oaDownloadFileTypes.OA_DOWNLOAD_FILETYPES_ALL, "DEVICE_DOWNLOAD_FILES_ALL_FILES"),
                        ValueDescriptionItem.Create(oaDownloadFileTypes.OA_DOWNLOAD_FILETYPES_FIHISHED, "DEVICE_DOWNLOAD_FILES_FINISHED_FILES_ONLY")))
        {
        }

        /// <summary>
        /// Stores the value unchanged, and ReadFromDevice returns the same field. Only the two
        /// listed enum values have a matching item in the dropdown.
        /// </summary>
        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDownloadFileTypes value)
        {
            deviceSettings.OADvrSettings.Advanced_Dictation_DownloadFileType = value;
        }

        protected override oaDownloadFileTypes ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            return deviceSettings.OADvrSettings.Advanced_Dictation_DownloadFileType;
        }
    }
}
