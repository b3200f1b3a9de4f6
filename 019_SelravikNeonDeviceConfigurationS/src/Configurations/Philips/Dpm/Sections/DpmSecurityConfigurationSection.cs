/*
 * Defines the security section that DPM device sections derive from, identified by the Security
 * enum value and the "SECURITY_SECTION" key. The section holds two checkbox entries, and each maps
 * a boolean onto one property of the DPM control library's device settings object. Each entry only
 * overrides a write method and a read method for its property.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    using System.Collections.Generic;
    using Model;
    using PIA.DpmCtrlLib;

    public abstract class DpmSecurityConfigurationSection : ConfigurationSection
    {
        protected DpmSecurityConfigurationSection()
            : base(SectionEnum.Security, "SECURITY_SECTION")
        {
        }

        /// <summary>
        /// Yields two new entry objects on every enumeration, with device protection first and
        /// file-change prevention second.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new ProtectDeviceConfiguration();
                yield return new PreventFileChanges();
            }
        }

        public class ProtectDeviceConfiguration : PhilipsDpmConfigurationEntry<bool>
        {
            public ProtectDeviceConfiguration()
                : base(ConfigurationEntryIds.Instance.Security_ProtectDeviceConfiguration,
                       "SECURITY_PROTECT_DEVICE_CONFIGURATION",
                       ConfigurationEntryValueDefinition.CreateCheckbox())
            {
            }

            /// <summary>
            /// Stores the checkbox value directly in ProtectDevice, and the read method returns the
            /// same property.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.ProtectDevice = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.ProtectDevice;
            }
        }

        public class PreventFileChanges : PhilipsDpmConfigurationEntry<bool>
        {
            public PreventFileChanges()
                : base(ConfigurationEntryIds.Instance.Security_PreventFileChanges,
                       "SECURITY_PREVENT_FILE_CHANGES",
                       ConfigurationEntryValueDefinition.CreateCheckbox())
            {
            }

            /// <summary>
            /// The entry's name speaks of file changes, but its value is kept in the
            /// ProhibitFileAlteration property of the device settings.
            /// </summary>
            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
            {
                deviceSettings.ProhibitFileAlteration = value;
            }

            protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.ProhibitFileAlteration;
            }
        }
    }
}
