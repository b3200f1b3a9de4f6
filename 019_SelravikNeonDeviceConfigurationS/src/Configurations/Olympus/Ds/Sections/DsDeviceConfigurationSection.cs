/*
 * Builds the DS device section, tagged SectionEnum.Device with caption key DEVICE_SECTION. Two of
 * its entries, beep sound and power-save mode, are nested here; the rest are created from other
 * classes. The ConfigurationEntries iterator yields every entry in a fixed order and builds new
 * entry objects on each enumeration, so instances or state held from one pass are not the ones
 * seen on the next.
 */
using System.Collections.Generic;
using interop.OlyAudCom;
using static Selravik.Neon.DeviceConfiguration.Shared.Configurations.Shared.SharedConfigurationEntries;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public abstract class DsDeviceConfigurationSection : ConfigurationSection
    {
        protected DsDeviceConfigurationSection() : base(SectionEnum.Device, "DEVICE_SECTION")
        {
        }

        #region SubClasses

        /// <summary>
        /// Dropdown for the beep sound, with off (the default) and three volume items, mapped
        /// directly onto the general menu beep-sound setting.
        /// </summary>
        public class Beep : OlympusDsConfigurationEntry<oaBeepSounds>
        {
            public Beep()
                : base(
                    ConfigurationEntryIds.Instance.Device_Beep,
                    "DEVICE_BEEP",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.CreateDefaultItem(oaBeepSounds.OA_BEEPSOUND_OFF, "DEVICE_BEEP_OFF"),
                            ValueDescriptionItem.Create(oaBeepSounds.OA_BEEPSOUND_VOLUME1, "DEVICE_BEEP_VOLUME1"),
                            ValueDescriptionItem.Create(oaBeepSounds.OA_BEEPSOUND_VOLUME2, "DEVICE_BEEP_VOLUME2"),
                            ValueDescriptionItem.Create(oaBeepSounds.OA_BEEPSOUND_VOLUME3, "DEVICE_BEEP_VOLUME3")))
            {
            }

            /// <summary>
            /// Assigns the chosen value as given. ReadFromDevice reads the same field back, so the
            /// four dropdown items round-trip unchanged.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaBeepSounds value)
            {
                deviceSettings.OADvrSettings.Menu_General_BeepSound = value;
            }

            protected override oaBeepSounds ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_General_BeepSound;
            }
        }

        /// <summary>
        /// Dropdown for the power-save timeout: 5, 10, 30 or 60 minutes, or off. Off is the default
        /// item even though it is listed last.
        /// </summary>
        public class PowerSave : OlympusDsConfigurationEntry<oaPowerSaveModes>
        {
            /// <summary>
            /// Items appear in the order passed to CreateDropdown. The one-hour enum member is
            /// paired with the 60-minute caption key.
            /// </summary>
            public PowerSave()
                : base(
                    ConfigurationEntryIds.Instance.Device_PowerSave,
                    "DEVICE_POWERSAVE",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaPowerSaveModes.OA_POWER_SAVEMODES_5MIN, "DEVICE_POWERSAVE_5MIN"),
                            ValueDescriptionItem.Create(oaPowerSaveModes.OA_POWER_SAVEMODES_10MIN, "DEVICE_POWERSAVE_10MIN"),
                            ValueDescriptionItem.Create(oaPowerSaveModes.OA_POWER_SAVEMODES_30MIN, "DEVICE_POWERSAVE_30MIN"),
                            ValueDescriptionItem.Create(oaPowerSaveModes.OA_POWER_SAVEMODES_1H, "DEVICE_POWERSAVE_60MIN"),
                            ValueDescriptionItem.CreateDefaultItem(oaPowerSaveModes.OA_POWER_SAVEMODES_OFF, "OFF")))
            {
            }


            /// <summary>
            /// Plain pass-through to the menu power-save mode; ReadFromDevice returns the same
            /// field.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaPowerSaveModes value)
            {
                deviceSettings.OADvrSettings.Menu_General_PowerSaveMode = value;
            }

            protected override oaPowerSaveModes ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_General_PowerSaveMode;
            }
        }


        #endregion

        /// <summary>
        /// The iterator creates nothing until a caller enumerates it. Each enumeration builds a
        /// complete new set of entries.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                // The yield order here is the order in which callers receive the entries.
                yield return new Beep();
                yield return new PowerSave();
                yield return new UsbClass();
                // SdCardSlot comes before DefaultMemory, whose SD option refers to this entry by
                // id.
                yield return new SdCardSlot();
                yield return new DefaultMemory();
                yield return new SyncComputerTime();
                yield return new DownloadFiles();
                // Error, Notification, PreEnd, ButtonOperation and RecordingStartStop each own one
                // bit of the shared beep-event flags, so any combination of them can be stored
                // together.
                yield return new Error();
                yield return new Notification();
                yield return new PreEnd();
                yield return new ButtonOperation();
                yield return new RecordingStartStop();
                // Folder entries follow in three runs of seven, A to G: enabled flags first, then
                // names, then speech-recognition settings.
                yield return new FolderAEnabled();
                yield return new FolderBEnabled();
                yield return new FolderCEnabled();
                yield return new FolderDEnabled();
                yield return new FolderEEnabled();
                yield return new FolderFEnabled();
                yield return new FolderGEnabled();
                yield return new FolderAName();
                yield return new FolderBName();
                yield return new FolderCName();
                yield return new FolderDName();
                yield return new FolderEName();
                yield return new FolderFName();
                yield return new FolderGName();
                yield return new FolderASpeechRecognition();
                yield return new FolderBSpeechRecognition();
                yield return new FolderCSpeechRecognition();
                yield return new FolderDSpeechRecognition();
                yield return new FolderESpeechRecognition();
                yield return new FolderFSpeechRecognition();
                yield return new FolderGSpeechRecognition();
                yield return new Reset();
                yield return new InventoryNumber();
            }
        }
    }
}
