/*
 * Defines the device section of a DPM configuration as an ordered list of entries. Each entry
 * pairs a settings key and an editor (checkbox, dropdown or input box with its default) with one
 * property of IDPMDeviceSettings. Most entries derive from PhilipsDpmConfigurationEntry<T> and
 * only supply a read and a write against that settings object. SyncComputerTime and Format instead
 * derive from ConfigurationEntry<bool>, report that they cannot be read from the device, and are
 * marked for special handling on the client. The DownloadFiles dropdown and the
 * DownloadFilesFromSpecificAuthor input box are linked: each dropdown item carries options that
 * enable the author input only for the specific-author choice.
 */
using System.Collections.Generic;
using PIA.DpmCtrlLib;
using static Selravik.Neon.DeviceConfiguration.Shared.Configurations.Shared.SharedConfigurationEntries;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    /// <summary>
    /// Abstract, so only derived sections are instantiated. Every one of them shares the Device
    /// section id and the DEVICE_SECTION key set by the protected constructor.
    /// </summary>
    public abstract class DpmDeviceConfigurationSection : ConfigurationSection
    {
        protected DpmDeviceConfigurationSection() :
            base(SectionEnum.Device, "DEVICE_SECTION")
        {
        }

        /// <summary>
        /// An iterator, so each enumeration constructs fresh entry objects, and state set on an
        /// entry from one pass is not seen in the next. The yield order is the order consumers
        /// receive, which places the DownloadFiles dropdown directly before the author input it
        /// enables.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new Beep();
                yield return new AcousticFeedback();
                yield return new UsbAudio();
                yield return new NoiseReduction();
                yield return new SyncComputerTime();
                yield return new HandsFreeMode();
                yield return new DownloadFiles();
                yield return new DownloadFilesFromSpecificAuthor();
                yield return new DeleteFilesAfterDownload();
                yield return new Format();
                yield return new Reset();
                yield return new InventoryNumber();
            }
        }


        /// <summary>
        /// Checkbox that defaults to off and maps straight to DeviceBeep in both directions.
        /// </summary>
        public class Beep : PhilipsDpmConfigurationEntry<bool>
        {
            public Beep() : base(ConfigurationEntryIds.Instance.Device_Beep, "DEVICE_BEEP", ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.DeviceBeep = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.DeviceBeep;
            }
        }

        /// <summary>
        /// Both reads and writes go to the device's CueReviewSound property, not to a property
        /// named after acoustic feedback. Defaults to off.
        /// </summary>
        public class AcousticFeedback : PhilipsDpmConfigurationEntry<bool>
        {
            public AcousticFeedback() : base(ConfigurationEntryIds.Instance.Device_AcousticFeedback, "DEVICE_ACOUSTIC_FEEDBACK", ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.CueReviewSound = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.CueReviewSound;
            }
        }

        /// <summary>
        /// Checkbox that defaults to on and maps to EnableUSBAudio.
        /// </summary>
        public class UsbAudio : PhilipsDpmConfigurationEntry<bool>
        {
            public UsbAudio() : base(ConfigurationEntryIds.Instance.Device_UsbAudio, "DEVICE_USB_AUDIO", ConfigurationEntryValueDefinition.CreateCheckbox(true))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.EnableUSBAudio = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.EnableUSBAudio;
            }
        }

        /// <summary>
        /// Checkbox that defaults to off and maps to NoiseReduction.
        /// </summary>
        public class NoiseReduction : PhilipsDpmConfigurationEntry<bool>
        {
            public NoiseReduction() : base(ConfigurationEntryIds.Instance.Device_NoiseReduction, "DEVICE_NOISE_REDUCTION", ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.NoiseReduction = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.NoiseReduction;
            }
        }

        /// <summary>
        /// Has no device read or write of its own. Because CanReadFromDevice is false, its value
        /// comes only from the configuration, and HasSpecialHandlingOnClient flags it for action on
        /// the client side. Defaults to on.
        /// </summary>
        public class SyncComputerTime : ConfigurationEntry<bool>
        {
            public SyncComputerTime() : base(ConfigurationEntryIds.Instance.Device_SyncComputerTime, "DEVICE_SYNC_COMPUTER_TIME", ConfigurationEntryValueDefinition.CreateCheckbox(true))
            {
            }

            public override bool CanReadFromDevice => false;
            public override bool HasSpecialHandlingOnClient => true;
        }

        /// <summary>
        /// Dropdown over dpmFootpedalMode with Dictate as the default item and Transcribe as the
        /// only other item. The chosen enum value is assigned to FootpedalMode unchanged and read
        /// back the same way.
        /// </summary>
        public class HandsFreeMode : PhilipsDpmConfigurationEntry<dpmFootpedalMode>
        {
            public HandsFreeMode() : base(ConfigurationEntryIds.Instance.Device_HandsFreeMode, "DEVICE_HANDS_FREE_MODE", ConfigurationEntryValueDefinition.CreateDropdown(

                ValueDescriptionItem.CreateDefaultItem(dpmFootpedalMode.dpmFootMode_Dictate, "DEVICE_HANDS_FREE_MODE_DICTATE"),
                ValueDescriptionItem.Create(dpmFootpedalMode.dpmFootMode_Transcribe, "DEVICE_HANDS_FREE_MODE_TRANSCRIBE")

            ))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmFootpedalMode value)
            {
                deviceSettings.FootpedalMode = value;
            }

            protected override dpmFootpedalMode ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.FootpedalMode;
            }
        }

        public class DownloadFiles : PhilipsDpmConfigurationEntry<DownloadFilesEnum>
        {
            /// <summary>
            /// The four items appear in the same order as the enum values, and AllFiles is the
            /// default. Each item also carries its own options that switch the author input on or
            /// off.
            /// </summary>
            public DownloadFiles() : base(ConfigurationEntryIds.Instance.Device_DownloadFiles, "DEVICE_DOWNLOAD_FILES", ConfigurationEntryValueDefinition.CreateDropdown(
                
                CreateAllFilesItem(), 
                CreateFinishedFilesOnlyItem(), 
                CreateChooseFileItem(),
                CreateFilesWithSpecificAuthorNameItem())
                
                )
            {
            }

            private static ValueDescriptionItem CreateAllFilesItem()
            {
                return ValueDescriptionItem.CreateDefaultItem(DownloadFilesEnum.AllFiles, "DEVICE_DOWNLOAD_FILES_ALL_FILES", CreateOptions(false));
            }

            private static ValueDescriptionItem CreateFinishedFilesOnlyItem()
            {
                return ValueDescriptionItem.Create(DownloadFilesEnum.FinishedFilesOnly, "DEVICE_DOWNLOAD_FILES_FINISHED_FILES_ONLY", CreateOptions(false));
            }

            private static ValueDescriptionItem CreateChooseFileItem()
            {
                return ValueDescriptionItem.Create(DownloadFilesEnum.ChooseFile, "DEVICE_DOWNLOAD_FILES_CHOOSE_FILE", CreateOptions(false));
            }

            private static ValueDescriptionItem CreateFilesWithSpecificAuthorNameItem()
            {
                return ValueDescriptionItem.Create(DownloadFilesEnum.FilesWithSpecificAuthorName, "DEVICE_DOWNLOAD_FILES_WITH_SPECIFIC_AUTHOR_NAME", CreateOptions(true));
            }

            /// <summary>
            /// Every item gets a single IsEnabledSetter aimed at the author entry. Only the
            /// FilesWithSpecificAuthorName item passes true, so choosing any other item, for
            /// example FinishedFilesOnly, disables the author input again.
            /// </summary>
            private static ValueDescriptionItemOptions CreateOptions(bool isDownloadFilesFromSpecificAuthorEnabled)
            {
                // Enable/Disable input that allows to specify author name (if needed)
                return new ValueDescriptionItemOptions
                {
                    IsEnabledSetters = new IsEnabledSetter[]
                    {
                        IsEnabledSetter.Create(ConfigurationEntryIds.Instance.Device_DownloadFilesFromSpecificAuthor, isDownloadFilesFromSpecificAuthorEnabled)
                    }
                };
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, DownloadFilesEnum value)
            {
                // The device stores the filter as an int, so the enum's explicit numbers are the
                // values written; for example, FilesWithSpecificAuthorName writes 3.
                deviceSettings.DownloadFilter = (int) value;
            }

            protected override DownloadFilesEnum ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                // The cast back does not check the range. A device value of 7 would produce an
                // enum value that matches no dropdown item.
                return (DownloadFilesEnum) deviceSettings.DownloadFilter;
            }
        }

        /// <summary>
        /// These numbers pass through DownloadFilter unchanged in both directions, so renumbering
        /// or reordering them changes what the device receives and how its stored values are read.
        /// </summary>
        public enum DownloadFilesEnum
        {
            AllFiles = 0,
            FinishedFilesOnly = 1,
            ChooseFile = 2,
            FilesWithSpecificAuthorName = 3
        }

        /// <summary>
        /// Free-text input box with no default, stored in Keyword1String. In the UI it is enabled
        /// only while the DownloadFiles dropdown is set to FilesWithSpecificAuthorName.
        /// </summary>
        public class DownloadFilesFromSpecificAuthor : PhilipsDpmConfigurationEntry<string>
        {
            public DownloadFilesFromSpecificAuthor() : base(ConfigurationEntryIds.Instance.Device_DownloadFilesFromSpecificAuthor,
                "DEVICE_DOWNLOAD_FILES_FROM_SPECIFIC_AUTHOR", ConfigurationEntryValueDefinition.CreateInputBox())
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, string value)
            {
                deviceSettings.Keyword1String = value;
            }

            protected override string ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.Keyword1String;
            }
        }

        /// <summary>
        /// Checkbox that defaults to on and maps to DeleteFilesAfterDownload.
        /// </summary>
        public class DeleteFilesAfterDownload : PhilipsDpmConfigurationEntry<bool>
        {
            public DeleteFilesAfterDownload() : base(ConfigurationEntryIds.Instance.Device_DeleteFilesAfterDownload,
                "DEVICE_DELETE_FILES_AFTER_DOWNLOAD", ConfigurationEntryValueDefinition.CreateCheckbox(true))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.DeleteFilesAfterDownload = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.DeleteFilesAfterDownload;
            }
        }

        /// <summary>
        /// Like SyncComputerTime, it is never read back from the device and is flagged for client
        /// handling. Unlike the other entries, its id comes from the DeviceSpecific group, and the
        /// constructor also sets the base IsForDeviceOnly flag. Defaults to off.
        /// </summary>
        public class Format : ConfigurationEntry<bool>
        {
            public Format() : base(ConfigurationEntryIds.Instance.DeviceSpecific.Device_Format, "DEVICE_FORMAT", ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
                IsForDeviceOnly = true;
            }

            public override bool CanReadFromDevice => false;
            public override bool HasSpecialHandlingOnClient => true;
        }
    }
}
