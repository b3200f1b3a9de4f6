/*
 * Defines the display settings section of a DPM device configuration as a fixed set of seven
 * entries, each tying one user-facing value to a property of IDPMDeviceSettings.
 * ConfigurationEntries yields the entries in this order: backlight, appearance, time format, then
 * display lines one to four. Each entry gives its base class an id, a caption key and a value
 * definition (a dropdown or a checkbox, with a default), and overrides WriteToDevice and
 * ReadFromDevice to move its value to and from the device settings object. The four line entries
 * share DisplayLineBase and differ only in line number and default choice.
 */
using System;
using System.Collections.Generic;
using PIA.DpmCtrlLib;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
    /// <summary>
    /// Abstract, so a concrete subclass must supply the rest. The constructor fixes the section
    /// kind to SectionEnum.Display with the caption key DISPLAY_SECTION.
    /// </summary>
    public abstract class DpmDisplayConfigurationSection : ConfigurationSection
    {
        protected DpmDisplayConfigurationSection() : base(SectionEnum.Display, "DISPLAY_SECTION")
        {
        }

        /// <summary>
        /// This is an iterator, so every enumeration builds new entry objects. State set on entries
        /// from one pass is not seen by the next pass.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new Backlight();
                yield return new Appearance();
                yield return new TimeFormat();

                yield return new DisplayLine1();
                yield return new DisplayLine2();
                yield return new DisplayLine3();
                yield return new DisplayLine4();
            }
        }

        /// <summary>
        /// A dropdown with four backlight modes. dpmBLActiveShort is the default because it is the
        /// only item built with CreateDefaultItem.
        /// </summary>
        public class Backlight : PhilipsDpmConfigurationEntry<dpmBacklight>
        {
            public Backlight()
                : base(
                    ConfigurationEntryIds.Instance.Display_Backlight,
                    "DISPLAY_BACKLIGHT",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.Create(dpmBacklight.dpmBLAuto, "DISPLAY_BACKLIGHT_AUTO"),
                        ValueDescriptionItem.CreateDefaultItem(dpmBacklight.dpmBLActiveShort, "DISPLAY_BACKLIGHT_8SEC"),
                        ValueDescriptionItem.Create(dpmBacklight.dpmBLActiveLong, "DISPLAY_BACKLIGHT_20SEC"),
                        ValueDescriptionItem.Create(dpmBacklight.dpmBLAlwaysOn, "DISPLAY_BACKLIGHT_ON")))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmBacklight value)
            {
                // The enum value passes straight through with no conversion, so the dropdown and
                // the device share the same dpmBacklight values.
                deviceSettings.Backlight = value;
            }

            protected override dpmBacklight ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.Backlight;
            }
        }

        /// <summary>
        /// Two appearance options. Advanced is marked as the default through CreateDefaultItem.
        /// </summary>
        public class Appearance : PhilipsDpmConfigurationEntry<dpmAppearance>
        {
            public Appearance()
                : base(
                    ConfigurationEntryIds.Instance.Display_Appearance,
                    "DISPLAY_APPEARANCE",
                    ConfigurationEntryValueDefinition.CreateDropdown(
                        ValueDescriptionItem.CreateDefaultItem(dpmAppearance.dpmAppearanceAdvanced, "DISPLAY_APPEARANCE_ADVANCED"),
                        ValueDescriptionItem.Create(dpmAppearance.dpmAppearanceClassic, "DISPLAY_APPEARANCE_CLASSIC")))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmAppearance value)
            {
                deviceSettings.Appearance = value;
            }

            protected override dpmAppearance ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                return deviceSettings.Appearance;
            }
        }

        /// <summary>
        /// Shown as a checkbox but stored on the device as dpmDateTimeFormat. The checkbox default
        /// of false corresponds to the European format.
        /// </summary>
        public class TimeFormat : PhilipsDpmConfigurationEntry<Boolean>
        {
            public TimeFormat()
                : base(
                    ConfigurationEntryIds.Instance.Display_TimeFormat,
                    "DISPLAY_AM_PM_TIMEFORMAT",
                    ConfigurationEntryValueDefinition.CreateCheckbox(false))
            {
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, Boolean value)
            {
                // true writes dpmDateTimeFormatAmerican and false writes
                // dpmDateTimeFormatEuropean, so only these two formats are ever written.
                deviceSettings.DateTimeFormat = value ? dpmDateTimeFormat.dpmDateTimeFormatAmerican : dpmDateTimeFormat.dpmDateTimeFormatEuropean;
            }

            protected override Boolean ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                switch (deviceSettings.DateTimeFormat)
                {
                    case dpmDateTimeFormat.dpmDateTimeFormatAmerican:
                        return true;
                    case dpmDateTimeFormat.dpmDateTimeFormatEuropean:
                        return false;
                    default:
                        // Any other format reported by the device has no boolean equivalent, so
                        // the read fails with ArgumentOutOfRangeException instead of guessing a
                        // value.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public class DisplayLine1 : DisplayLineBase
        {
            public DisplayLine1()
                : base(ConfigurationEntryIds.Instance.Display_Line1, "DISPLAY_LINE1", 1, dpmDisplayAreaString.dpmDisplayAreaStringHeader)
            {
            }
        }

        public class DisplayLine2 : DisplayLineBase
        {
            public DisplayLine2()
                : base(ConfigurationEntryIds.Instance.Display_Line2, "DISPLAY_LINE2", 2, dpmDisplayAreaString.dpmDisplayAreaStringCDO)
            {
            }
        }

        public class DisplayLine3 : DisplayLineBase
        {
            public DisplayLine3()
                : base(ConfigurationEntryIds.Instance.Display_Line3, "DISPLAY_LINE3", 3, dpmDisplayAreaString.dpmDisplayAreaStringNone)
            {
            }
        }

        public class DisplayLine4 : DisplayLineBase
        {
            public DisplayLine4()
                : base(ConfigurationEntryIds.Instance.Display_Line4, "DISPLAY_LINE4", 4, dpmDisplayAreaString.dpmDisplayAreaStringJobType)
            {
            }
        }

        /// <summary>
        /// All four display lines offer the same seven choices. The default is picked by passing
        /// the constructor's defaultValue to every item, unlike Backlight and Appearance, which
        /// mark one item with CreateDefaultItem.
        /// </summary>
        public abstract class DisplayLineBase : PhilipsDpmConfigurationEntry<dpmDisplayAreaString>
        {
            /// <summary>
            /// The device index for this line, set once in the constructor and used for both reads
            /// and writes.
            /// </summary>
            private readonly Int32 _lineNumber;

            protected DisplayLineBase(String id, String caption, Int32 lineNumber, dpmDisplayAreaString defaultValue)
                : base(id, caption, ConfigurationEntryValueDefinition.CreateDropdown(
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringNone, "DISPLAY_LINE_DISABLED", defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringHeader, String.Empty, defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringCDO, String.Empty, defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringDocName, String.Empty, defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringDriverName, String.Empty, defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringCurrentTimeDate, "DISPLAY_LINE_CURRENT_DATE_AND_TIME", defaultValue),
                    ValueDescriptionItem.Create(dpmDisplayAreaString.dpmDisplayAreaStringJobType, "DISPLAY_LINE_JOB_CREATION_DATE_AND_TIME", defaultValue)))
            {
                _lineNumber = lineNumber;
            }

            protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, dpmDisplayAreaString value)
            {
                // Writes through the indexed KeywordDisplayAreaStrings property. For example,
                // DisplayLine2 writes its value at index 2.
                deviceSettings.set_KeywordDisplayAreaStrings(_lineNumber, value);
            }

            protected override dpmDisplayAreaString ReadFromDevice(IDPMDeviceSettings deviceSettings)
            {
                // Reads from the same index it writes to, so a value written to a line can be read
                // back from that line.
                return deviceSettings.get_KeywordDisplayAreaStrings(_lineNumber);
            }
        }
    }
}
