/*
 * Defines the display settings of an Olympus DS device as ten configuration entries, each pairing
 * a value definition with a property of deviceSettings.OADvrSettings. Most entries are dropdowns
 * whose constructor passes an id, a caption resource key and the allowed values with one default
 * to OlympusDsConfigurationEntry, then read and write one device property directly. The two
 * job-information areas are coupled: writing one area blanks the other when both would show the
 * same item, and parks the blanked value in deviceSettings.SettingsCache, which reads then prefer.
 * The welcome-message type enables or disables the welcome-text entry, and ConfigurationEntries
 * hands out fresh instances of all ten entries in a fixed order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using interop.OlyAudCom;
using Selravik.Core.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Resources;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    /// <summary>
    /// Groups the display entries under SectionEnum.Display; the nested classes are the entries and
    /// ConfigurationEntries is the only place they are instantiated in this section.
    /// </summary>
    public class DsDisplayConfigurationSection : ConfigurationSection
    {
        #region constructors
        /// <summary>
        /// Protected, so the section is created only through this class or a subclass; the caption
        /// is passed as the resource key name via nameof, not as the localized text.
        /// </summary>
        protected DsDisplayConfigurationSection()
            : base(SectionEnum.Display, nameof(DeviceConfigurationResources.DISPLAY_SECTION))
        {
        }
        #endregion

        /// <summary>
        /// Display lighting time, offered as six durations from 5 seconds to 5 minutes, with 10
        /// seconds marked as default through CreateDefaultItem.
        /// </summary>
        public class LightingTime : OlympusDsConfigurationEntry<oaLightningTime>
        {
		    #region constructors
            public LightingTime()
                : base(ConfigurationEntryIds.Instance.Display_LightingTime, 
                    nameof(DeviceConfigurationResources.DISPLAY_LIGHTING_TIME),
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaLightningTime.OA_LIGHTNING_TIME_5SEC, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_5SEC)),
                            ValueDescriptionItem.CreateDefaultItem(oaLightningTime.OA_LIGHTNING_TIME_10SEC, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_10SEC)),
                            ValueDescriptionItem.Create(oaLightningTime.OA_LIGHTNING_TIME_30SEC, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_30SEC)),
                            ValueDescriptionItem.Create(oaLightningTime.OA_LIGHTNING_TIME_1MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_1MIN)),
                            ValueDescriptionItem.Create(oaLightningTime.OA_LIGHTNING_TIME_2MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_2MIN)),
                            ValueDescriptionItem.Create(oaLightningTime.OA_LIGHTNING_TIME_5MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_5MIN))))
            {
            }
	        #endregion

            #region methods
            /// <summary>
            /// Stores the chosen enum value straight into the device settings object; no range
            /// check happens here, so the dropdown definition is what limits the choices.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaLightningTime value)
            {
                deviceSettings.OADvrSettings.Menu_Display_LightingTime = value;
            }

            protected override oaLightningTime ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_LightingTime;
            }
            #endregion
        }

        /// <summary>
        /// Dim-light time with five choices, 30 seconds as default; the duration captions reuse the
        /// DISPLAY_LIGHT_TIME_* keys shared with LightingTime, plus an always-on choice.
        /// </summary>
        public class DimLightTime : OlympusDsConfigurationEntry<oaDimLightTime>
        {
		    #region constructors
            public DimLightTime()
                : base(ConfigurationEntryIds.Instance.Display_DimLightTime, 
                    nameof(DeviceConfigurationResources.DISPLAY_DIM_LIGHT_TIME), 
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.CreateDefaultItem(oaDimLightTime.OA_DIMLIGHT_TIME_30SEC, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_30SEC)),
                            ValueDescriptionItem.Create(oaDimLightTime.OA_DIMLIGHT_TIME_1MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_1MIN)),
                            ValueDescriptionItem.Create(oaDimLightTime.OA_DIMLIGHT_TIME_2MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_2MIN)),
                            ValueDescriptionItem.Create(oaDimLightTime.OA_DIMLIGHT_TIME_5MIN, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_5MIN)),
                            ValueDescriptionItem.Create(oaDimLightTime.OA_DIMLIGHT_TIME_ALWAYS_ON, nameof(DeviceConfigurationResources.DISPLAY_LIGHT_TIME_ON))))
            {
            }
	        #endregion

            #region methods
            /// <summary>
            /// Writes to Menu_Display_DimLight_Time, a separate device property from the lighting
            /// time even though both use the same caption keys.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDimLightTime value)
            {
                deviceSettings.OADvrSettings.Menu_Display_DimLight_Time = value;
            }

            protected override oaDimLightTime ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_DimLight_Time;
            }
            #endregion
        }

        /// <summary>
        /// Display brightness with three levels, the standard level being the default.
        /// </summary>
        public class Brightness : OlympusDsConfigurationEntry<oaBrightness>
        {
		    #region constructors
            public Brightness()
                : base(ConfigurationEntryIds.Instance.Display_Brightness,
                    nameof(DeviceConfigurationResources.DISPLAY_BRIGHTNESS), 
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaBrightness.OA_BRIGHTNESS_DARKEST, nameof(DeviceConfigurationResources.DISPLAY_BRIGHTNESS_DARKEST)),
                            ValueDescriptionItem.CreateDefaultItem(oaBrightness.OA_BRIGHTNESS_STANDARD, nameof(DeviceConfigurationResources.DISPLAY_BRIGHTNESS_STANDARD)),
                            ValueDescriptionItem.Create(oaBrightness.OA_BRIGHTNESS_BRIGHTEST, nameof(DeviceConfigurationResources.DISPLAY_BRIGHTNESS_BRIGHTEST))))
            {
            }
	        #endregion

            #region methods
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaBrightness value)
            {
                deviceSettings.OADvrSettings.Menu_Display_Brightness = value;
            }

            protected override oaBrightness ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_Brightness;
            }
            #endregion
        }

        /// <summary>
        /// Clock format with a 12-hour and a 24-hour choice; 24-hour is the default.
        /// </summary>
        public class TimeFormat : OlympusDsConfigurationEntry<oaTimeFormat>
        {
		    #region constructors
            public TimeFormat()
                : base(ConfigurationEntryIds.Instance.Display_TimeFormat,
                    nameof(DeviceConfigurationResources.DISPLAY_TIMEFORMAT), 
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaTimeFormat.OA_TIMEFORMAT_12H, nameof(DeviceConfigurationResources.DISPLAY_TIMEFORMAT_12H)),
                            ValueDescriptionItem.CreateDefaultItem(oaTimeFormat.OA_TIMEFORMAT_24H, nameof(DeviceConfigurationResources.DISPLAY_TIMEFORMAT_24H))))
            {
            }
	        #endregion

            #region methods
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaTimeFormat value)
            {
                deviceSettings.OADvrSettings.Menu_Display_TimeFormat = value;
            }

            protected override oaTimeFormat ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_TimeFormat;
            }
            #endregion
        }

        /// <summary>
        /// Date order with three choices; day-month-year is the default even though it is the last
        /// item passed.
        /// </summary>
        public class DateFormat : OlympusDsConfigurationEntry<oaDateFormat>
        {
		    #region constructors
            public DateFormat()
                : base(ConfigurationEntryIds.Instance.Display_DateFormat,
                    nameof(DeviceConfigurationResources.DISPLAY_DATEFORMAT), 
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaDateFormat.OA_DATEFORMAT_MDY, nameof(DeviceConfigurationResources.DISPLAY_DATEFORMAT_MDY)),
                            ValueDescriptionItem.Create(oaDateFormat.OA_DATEFORMAT_YMD, nameof(DeviceConfigurationResources.DISPLAY_DATEFORMAT_YMD)),
                            ValueDescriptionItem.CreateDefaultItem(oaDateFormat.OA_DATEFORMAT_DMY, nameof(DeviceConfigurationResources.DISPLAY_DATEFORMAT_DMY))))
            {
            }
	        #endregion

            #region methods
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDateFormat value)
            {
                deviceSettings.OADvrSettings.Menu_Display_DateFormat = value;
            }

            protected override oaDateFormat ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_DateFormat;
            }
            #endregion
        }

        /// <summary>
        /// Device menu language with eleven choices, German marked as default; the resource keys
        /// follow the enum suffixes as they stand.
        /// </summary>
        public class Languages : OlympusDsConfigurationEntry<oaLanguages>
        {
		    #region constructors
            public Languages()
                : base(ConfigurationEntryIds.Instance.Display_Languages,
                    nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES), 
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_EN, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_EN)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_FR, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_FR)),
                            ValueDescriptionItem.CreateDefaultItem(oaLanguages.OA_LANGUAGES_DE, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_DE)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_IT, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_IT)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_RU, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_RU)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_ES, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_ES)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_DU, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_DU)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_CZ, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_CZ)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_DA, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_DA)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_SW, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_SW)),
                            ValueDescriptionItem.Create(oaLanguages.OA_LANGUAGES_PO, nameof(DeviceConfigurationResources.DISPLAY_LANGUAGES_PO))))
            {
            }
	        #endregion

            #region methods
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaLanguages value)
            {
                deviceSettings.OADvrSettings.Menu_Display_Language = value;
            }

            protected override oaLanguages ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Menu_Display_Language;
            }
            #endregion
        }

        /// <summary>
        /// Upper job-information area; defaults to the author item and names the lower-area entry
        /// as its bound entry, which the base class uses for the hidden state of the dropdown
        /// items.
        /// </summary>
        public class DisplayJobInformationUpperArea : DisplayJobInformationAreaBase
        {
		    #region constructors
            public DisplayJobInformationUpperArea()
                : base(ConfigurationEntryIds.Instance.Display_JobInformation_UpperArea, 
                    nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_UPPERAREA), 
                    oaDisplayItem.OA_DISPLAYITEM_AUTHORID,
                    ConfigurationEntryIds.Instance.Display_JobInformation_LowerArea)
            {
            }
	        #endregion

            #region methods
            /// <summary>
            /// Keeps the two areas from showing the same item on the device: if the lower area
            /// already holds the requested value, that value is saved in
            /// SettingsCache.DisplayLowerAreaOldValue and the lower area is set to blank before the
            /// upper area is assigned.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDisplayItem value)
            {
                if (deviceSettings.OADvrSettings.Advanced_Display_LowerArea == value)
                {
                    // Example: upper is author, lower is worktype, and the user picks worktype for
                    // the upper area; the cache receives worktype, the lower area becomes blank,
                    // the upper becomes worktype. A later read of the lower entry then returns
                    // worktype from the cache rather than blank.
                    deviceSettings.SettingsCache.DisplayLowerAreaOldValue = value;
                    deviceSettings.OADvrSettings.Advanced_Display_LowerArea = oaDisplayItem.OA_DISPLAYITEM_BLANK;
                }
                
                // Assigned after the lower area has been checked and possibly blanked, so the
                // comparison above always sees the lower value as it was before this write.
                deviceSettings.OADvrSettings.Advanced_Display_UpperArea = value;
            }

            /// <summary>
            /// Returns the cached value when the lower entry's write has stored one, otherwise the
            /// live device property; nothing in this file clears the cache, so once set it takes
            /// precedence on every later read.
            /// </summary>
            protected override oaDisplayItem ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.SettingsCache.DisplayUpperAreaOldValue ?? deviceSettings.OADvrSettings.Advanced_Display_UpperArea;
            }
            #endregion
        }

        /// <summary>
        /// Lower job-information area; mirrors the upper area with worktype as default and the
        /// upper-area entry as its bound entry.
        /// </summary>
        public class DisplayJobInformationLowerArea : DisplayJobInformationAreaBase
        {
		    #region constructors
            public DisplayJobInformationLowerArea()
                : base(ConfigurationEntryIds.Instance.Display_JobInformation_LowerArea,
                    nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_LOWERAREA),
                    oaDisplayItem.OA_DISPLAYITEM_WORKTYPE,
                    ConfigurationEntryIds.Instance.Display_JobInformation_UpperArea)
            {
            }
	        #endregion

            #region methods
            /// <summary>
            /// Same conflict handling as the upper area with the roles swapped: an equal upper
            /// value is cached in DisplayUpperAreaOldValue and blanked on the device before the
            /// lower area is written.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaDisplayItem value)
            {
                if (deviceSettings.OADvrSettings.Advanced_Display_UpperArea == value)
                {
                    deviceSettings.SettingsCache.DisplayUpperAreaOldValue = value;
                    deviceSettings.OADvrSettings.Advanced_Display_UpperArea = oaDisplayItem.OA_DISPLAYITEM_BLANK;
                }

                deviceSettings.OADvrSettings.Advanced_Display_LowerArea = value;
            }

            /// <summary>
            /// The ?? falls back to the device property only while DisplayLowerAreaOldValue holds
            /// no value.
            /// </summary>
            protected override oaDisplayItem ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.SettingsCache.DisplayLowerAreaOldValue ?? deviceSettings.OADvrSettings.Advanced_Display_LowerArea;
            }
            #endregion
        }

        /// <summary>
        /// Shared base for both areas: builds the identical dropdown for each, differing only in
        /// default value and in which other entry the items are bound to.
        /// </summary>
        public abstract class DisplayJobInformationAreaBase : OlympusDsConfigurationEntry<oaDisplayItem>
        {
		    #region constructors
            /// <summary>
            /// The item list is built in a static helper because it must exist before the base
            /// constructor runs; the default value and bound entry id are threaded into every item.
            /// </summary>
            protected DisplayJobInformationAreaBase(string id, string caption, oaDisplayItem defaultValue,
                string boundConfigurationEntryId)
                : base(id, caption, 
                    ConfigurationEntryValueDefinition.CreateDropdown(CreateAllDropdownItems(defaultValue, boundConfigurationEntryId)))
            {
            }
            #endregion

            #region methods
            #region private
            #region static
            /// <summary>
            /// Produces thirteen items in a fixed order: off, author, worktype, then option items 1
            /// to 10.
            /// </summary>
            private static IValueDescriptionItem[] CreateAllDropdownItems(oaDisplayItem defaultValue, 
                string boundConfigurationEntryId)
            {
                List<IValueDescriptionItem> result = new List<IValueDescriptionItem>();

                // The off item is the only one created without a hidden setter, so it is never
                // tied to the other area's selection and blank stays selectable in both areas.
                result.Add(CreateOffItem(defaultValue));
                result.Add(CreateAuthorItem(defaultValue, boundConfigurationEntryId));
                result.Add(CreateWorktypeItem(defaultValue, boundConfigurationEntryId));
                result.AddRange(CreateOptionItems(defaultValue, boundConfigurationEntryId));

		        return result.ToArray();
            }

            /// <summary>
            /// Worktype item, captioned with the job-type resource key and linked to the bound
            /// entry like the other non-blank items.
            /// </summary>
            private static IValueDescriptionItem CreateWorktypeItem(oaDisplayItem defaultValue,
                string boundConfigurationEntryId)
            {
                return CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_WORKTYPE, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_JOBTYPE), defaultValue, boundConfigurationEntryId);
            }

            private static IValueDescriptionItem CreateAuthorItem(oaDisplayItem defaultValue,
                string boundConfigurationEntryId)
            {
                return CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_AUTHORID, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_AUTHOR), defaultValue, boundConfigurationEntryId);
            }

		    /// <summary>
		    /// Uses the overload without ValueDescriptionItemOptions, passing only the default
		    /// value, so no IsHiddenSetter is attached.
		    /// </summary>
		    private static IValueDescriptionItem CreateOffItem(oaDisplayItem defaultValue)
            {
                return ValueDescriptionItem.Create(oaDisplayItem.OA_DISPLAYITEM_BLANK,
                    nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OFF),
                    defaultValue);
            }

            /// <summary>
            /// Ten option items, one per OA_DISPLAYITEM_OPTIONITEM value, each captioned with its
            /// matching numbered resource key and sharing the same default and bound entry.
            /// </summary>
            private static IEnumerable<IValueDescriptionItem> CreateOptionItems(oaDisplayItem defaultValue,
                string boundConfigurationEntryId)
            {
		        return new []
		        {
                    CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM1, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_1), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM2, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_2), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM3, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_3), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM4, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_4), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM5, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_5), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM6, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_6), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM7, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_7), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM8, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_8), defaultValue, boundConfigurationEntryId),
		            CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM9, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_9), defaultValue, boundConfigurationEntryId),
                    CreateValueDescriptionItem(oaDisplayItem.OA_DISPLAYITEM_OPTIONITEM10, nameof(DeviceConfigurationResources.DISPLAY_JOBINFORMATION_OPTION_ITEM_10), defaultValue, boundConfigurationEntryId),
		        };
            }

            /// <summary>
            /// Every non-blank item gets an IsHiddenSetter built from the bound entry id, this
            /// item's value and the default, linking the item's hidden state to the selection in
            /// the other area's entry.
            /// </summary>
            private static IValueDescriptionItem CreateValueDescriptionItem(oaDisplayItem value,
                string resx, oaDisplayItem defaultValue, string boundConfigurationEntryId)
            {
                return ValueDescriptionItem.Create(value, resx,
                    new ValueDescriptionItemOptions
                    {
                        IsHiddenSetter = IsHiddenSetter.CreateForDropDownItem(boundConfigurationEntryId, value, defaultValue)
                    }, defaultValue);
            }
            #endregion
            #endregion
            #endregion
        }

        /// <summary>
        /// Welcome-message type with a default and a custom choice, custom being the default; each
        /// choice carries an enabled setter aimed at the WelcomeMessageText entry.
        /// </summary>
        public class WelcomeMessageType : OlympusDsConfigurationEntry<oaSplash>
        {
		    #region constructors
            /// <summary>
            /// Selecting the default message attaches a setter with false, which targets the text
            /// entry; selecting custom attaches one with true, so the text entry's enabled state
            /// follows this dropdown.
            /// </summary>
            public WelcomeMessageType()
                : base(ConfigurationEntryIds.Instance.Display_WelcomeMessageType,
                    nameof(DeviceConfigurationResources.DISPLAY_WELCOME_MESSAGE_TYPE),
                    ConfigurationEntryValueDefinition.CreateDropdown(
                            ValueDescriptionItem.Create(oaSplash.OA_SPLASH_DEFAULT, nameof(DeviceConfigurationResources.DISPLAY_WELCOME_MESSAGE_TYPE_DEFAULT),
                                new ValueDescriptionItemOptions {IsEnabledSetters = GetIsEnabledSetters(false)}),
                            ValueDescriptionItem.CreateDefaultItem(oaSplash.OA_SPLASH_CUSTOM, nameof(DeviceConfigurationResources.DISPLAY_WELCOME_MESSAGE_TYPE_CUSTOM), 
                                new ValueDescriptionItemOptions {IsEnabledSetters = GetIsEnabledSetters(true)})))
            {
            }

            /// <summary>
            /// Builds a single IsEnabledSetter for the welcome-text entry and wraps it in the array
            /// type that IsEnabledSetters expects.
            /// </summary>
            private static IsEnabledSetter[] GetIsEnabledSetters(bool isEnabled)
            {
                return IsEnabledSetter.Create(ConfigurationEntryIds.Instance.Display_WelcomeMessageText, isEnabled).ToSingleObjectArray();
            }
            #endregion

            #region methods
            /// <summary>
            /// Writes only the message type; the text itself is stored by WelcomeMessageText in a
            /// separate device property.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, oaSplash value)
            {
                deviceSettings.OADvrSettings.Advanced_General_SplashMessage_Type = value;
            }

            protected override oaSplash ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_General_SplashMessage_Type;
            }
            #endregion
        }

        /// <summary>
        /// Free-text welcome message shown as an input box; unlike the captions, DefaultValue
        /// receives the localized resource text itself rather than a nameof key.
        /// </summary>
        public class WelcomeMessageText : OlympusDsConfigurationEntry<string>
        {
		    #region constructors
            public WelcomeMessageText()
                : base(ConfigurationEntryIds.Instance.Display_WelcomeMessageText,
                    nameof(DeviceConfigurationResources.DISPLAY_WELCOME_MESSAGE_TEXT), 
                    ConfigurationEntryValueDefinition.CreateInputBox(new ConfigurationEntryValueDefinitionOptions 
                        {DefaultValue = DeviceConfigurationResources.DISPLAY_WELCOME_MESSAGE_TEXT_DEFAULT}))
            {
            }
	        #endregion

            #region methods
            /// <summary>
            /// Turns each two-character backslash-n sequence typed into the single-line input into
            /// a real line break before storing it. Example: the 12-character input Hello\nWorld
            /// becomes the 11-character Hello, line break, World. A null value throws here, since
            /// Replace is called on it.
            /// </summary>
            protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, string value)
            {
                deviceSettings.OADvrSettings.Advanced_General_SplashMessage_String = value.Replace(@"\n", "\n");
            }

            /// <summary>
            /// Reverses the write conversion, showing each line break from the device as
            /// backslash-n so the message fits the input box and survives a read-then-write round
            /// trip unchanged.
            /// </summary>
            protected override string ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
            {
                return deviceSettings.OADvrSettings.Advanced_General_SplashMessage_String.Replace("\n", @"\n");
            }
            #endregion
        }

        #region ConfigurationSection
        #region properties
        /// <summary>
        /// A lazy iterator: each enumeration runs the body again and creates ten new entry
        /// instances, so entries from separate enumerations share no object, and they always arrive
        /// in the order listed, with WelcomeMessageType directly before the WelcomeMessageText it
        /// enables.
        /// </summary>
        public override IEnumerable<IConfigurationEntry> ConfigurationEntries
        {
            get
            {
                yield return new LightingTime();
                yield return new DimLightTime();
                yield return new Brightness();
                yield return new TimeFormat();
                yield return new DateFormat();
                yield return new Languages();
                yield return new DisplayJobInformationUpperArea();
                yield return new DisplayJobInformationLowerArea();
                yield return new WelcomeMessageType();
                yield return new WelcomeMessageText();
            }
        }
        #endregion
        #endregion
    }
}
