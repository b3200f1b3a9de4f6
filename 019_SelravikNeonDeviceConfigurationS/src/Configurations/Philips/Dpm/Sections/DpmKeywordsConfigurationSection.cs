using System;
using System.Collections.Generic;
using System.Linq;

using PIA.DpmCtrlLib;

using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections
{
	/// <summary>
	/// Base class for Keyword section in the DPM device configuration.
	/// </summary>
	public abstract class DpmKeywordsConfigurationSection : ConfigurationSection
	{
		/// <summary>
		/// Default for Keyword 1.
		/// </summary>
		public const string Keyword1Default = "Author";

		/// <summary>
		/// Default for Keyword 2.
		/// </summary>
		public const string Keyword2Default = "Jobtype";

		/// <summary>
		/// Default for Keyword 3.
		/// </summary>
		public const string Keyword3Default = "Keyword 3";

		/// <summary>
		/// Default for Keyword 4.
		/// </summary>
		public const string Keyword4Default = "Keyword 4";

		/// <summary>
		/// Default for ObligatoryKeywordSelection.
		/// </summary>
		public const bool ObligatoryKeywordSelectionDefault = true;


		/// <summary>
		/// Initializes a new instance of the <see cref="DpmKeywordsConfigurationSection"/> class.
		/// </summary>
		protected DpmKeywordsConfigurationSection()
			: base(SectionEnum.Keywords, "KEYWORDS_SECTION")
		{

		}

		/// <summary>
		/// Gets the configuration entries for this section.
		/// </summary>
		/// <value>
		/// The configuration entries.
		/// </value>
		public override IEnumerable<IConfigurationEntry> ConfigurationEntries
		{
			get
			{
				// Entries are yielded lazily, so every enumeration calls the factory methods again
				// and returns new instances. All four display names come before the mandatory
				// flags. The catch in KeywordMandatoryBase.WriteToDevice relates to a display name
				// that may not have been set yet.
				yield return CreateKeyword1DisplayName();
				yield return CreateKeyword2DisplayName();
				yield return CreateKeyword3DisplayName();
				yield return CreateKeyword4DisplayName();
				yield return CreateKeyword1Mandatory();
				yield return CreateKeyword2Mandatory();
				yield return CreateKeyword3Mandatory();
				yield return CreateKeyword4Mandatory();
				yield return CreateObligatoryKeywordSelection();
				yield return CreateForceUpdateOfKeywordDisplayNames();
			}
		}


		/// <summary>
		/// Creates the <see cref="ObligatoryKeywordSelection"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="ObligatoryKeywordSelection"/> entry.
		/// </returns>
		protected virtual ObligatoryKeywordSelection CreateObligatoryKeywordSelection()
		{
			// The factory methods are virtual so that a device-specific section can return a
			// derived entry. Whatever is returned still goes into ConfigurationEntries at its
			// fixed position.
			return new ObligatoryKeywordSelection();
		}

		/// <summary>
		/// Creates the <see cref="Keyword4Mandatory"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword4Mandatory"/> entry.
		/// </returns>
		protected virtual Keyword4Mandatory CreateKeyword4Mandatory()
		{
			return new Keyword4Mandatory();
		}

		/// <summary>
		/// Creates the <see cref="Keyword3Mandatory"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword3Mandatory"/> entry.
		/// </returns>
		protected virtual Keyword3Mandatory CreateKeyword3Mandatory()
		{
			return new Keyword3Mandatory();
		}

		/// <summary>
		/// Creates the <see cref="Keyword2Mandatory"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword2Mandatory"/> entry.
		/// </returns>
		protected virtual Keyword2Mandatory CreateKeyword2Mandatory()
		{
			return new Keyword2Mandatory();
		}

		/// <summary>
		/// Creates the <see cref="Keyword1Mandatory"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword1Mandatory"/> entry.
		/// </returns>
		protected virtual Keyword1Mandatory CreateKeyword1Mandatory()
		{
			return new Keyword1Mandatory();
		}

		/// <summary>
		/// Creates the <see cref="Keyword4DisplayName"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword4DisplayName"/> entry.
		/// </returns>
		protected virtual Keyword4DisplayName CreateKeyword4DisplayName()
		{
			return new Keyword4DisplayName();
		}

		/// <summary>
		/// Creates the <see cref="Keyword3DisplayName"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword3DisplayName"/> entry.
		/// </returns>
		protected virtual Keyword3DisplayName CreateKeyword3DisplayName()
		{
			return new Keyword3DisplayName();
		}

		/// <summary>
		/// Creates the <see cref="Keyword2DisplayName"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword2DisplayName"/> entry.
		/// </returns>
		protected virtual Keyword2DisplayName CreateKeyword2DisplayName()
		{
			return new Keyword2DisplayName();
		}

		/// <summary>
		/// Creates the <see cref="Keyword1DisplayName"/> entry.
		/// </summary>
		/// <returns>
		///  <see cref="Keyword1DisplayName"/> entry.
		/// </returns>
		protected virtual Keyword1DisplayName CreateKeyword1DisplayName()
		{
			return new Keyword1DisplayName();
		}

		/// <summary>
		/// Gets the <see cref="ForceUpdateOfKeywordDisplayNames"/> entry.
		/// </summary>
		/// <returns></returns>
		protected virtual ForceUpdateOfKeywordDisplayNames CreateForceUpdateOfKeywordDisplayNames()
		{
			return new ForceUpdateOfKeywordDisplayNames();
		}

		/// <summary>
		/// Base class for KeywordDisplayName.
		/// </summary>
		/// <typeparam name="TMandatoryCheckbox">The type of the mandatory checkbox.</typeparam>
		public abstract class KeywordDisplayNameBase<TMandatoryCheckbox> : PhilipsDpmConfigurationEntry<string>
			where TMandatoryCheckbox : KeywordMandatoryBase, new()
		{
			protected KeywordDisplayNameBase(string id, string caption, string defaultValue, int index, dpmSmartButtonConfiguration connectedSmartButton, dpmDisplayAreaString connectedDisplayArea)
				: base(id, caption,
					  ConfigurationEntryValueDefinition.CreateInputBox(new ConfigurationEntryValueDefinitionOptions
					  {
						  DefaultValue = defaultValue,
						  LabelSetters = GetLabelSettersForSmartButtons(connectedSmartButton).Concat(GetLabelSettersForDisplayLines(connectedDisplayArea, index)).ToArray(),
					  }))
			{
				// Index is zero-based and is passed straight to the device keyword calls. Keyword1
				// to Keyword4 use 0 to 3, the same values their matching mandatory entries return.
				Index = index;
			}

			private static LabelSetter[] GetLabelSettersForSmartButtons(dpmSmartButtonConfiguration smartButton)
			{
				var labelSetters = new List<LabelSetter>();

				// The mandatory checkbox takes its caption from this display name.
				// TMandatoryCheckbox ties each display name to its own mandatory entry.
				labelSetters.Add(LabelSetter.CreateForControlLabel<TMandatoryCheckbox>());
				// The same smart-button value is registered on all seven smart-button drop-downs.
				// Each keyword passes a different dpmSmartButtonConfiguration item, so renaming
				// keyword N relabels only that item wherever it appears.
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton1StopNewEmptyFile>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton3StopNewEmptyFile>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton1Stop>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton3Stop>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton1RecordStandby>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton2RecordStandby>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmButtonsConfigurationSection.SmartButton3RecordStandby>(smartButton, "BUTTONS_SMART_SHOW_KEYWORDS_VALUES"));

				return labelSetters.ToArray();
			}

			private static LabelSetter[] GetLabelSettersForDisplayLines(dpmDisplayAreaString displayArea, int index)
			{
				var labelSetters = new List<LabelSetter>();

				string labelKey = null;

				// Only indexes 0 to 3 map to a label key. Any other index leaves labelKey null,
				// and that null is still passed to all four display-line setters.
				switch (index)
				{
					case 0:
						labelKey = "DISPLAY_LABEL_KEYWORDVALUES1";
						break;
					case 1:
						labelKey = "DISPLAY_LABEL_KEYWORDVALUES2";
						break;
					case 2:
						labelKey = "DISPLAY_LABEL_KEYWORDVALUES3";
						break;
					case 3:
						labelKey = "DISPLAY_LABEL_KEYWORDVALUES4";
						break;
				}

				// Each keyword relabels its own display-area item on all four display lines. For
				// example, Keyword3 relabels dspKeyword3 using "DISPLAY_LABEL_KEYWORDVALUES3".
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmDisplayConfigurationSection.DisplayLine1>(displayArea, labelKey));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmDisplayConfigurationSection.DisplayLine2>(displayArea, labelKey));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmDisplayConfigurationSection.DisplayLine3>(displayArea, labelKey));
				labelSetters.Add(LabelSetter.CreateForDropDownItem<DpmDisplayConfigurationSection.DisplayLine4>(displayArea, labelKey));

				return labelSetters.ToArray();
			}

			/// <summary>
			/// Index based on the Philips Keyword IDs, indexed by 0.
			/// </summary>
			protected int Index { get; }

			protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, string value)
			{
				// The display name is written as the keyword usage string at Index. No length or
				// empty check is made here.
				deviceSettings.set_KeywordUsageString(Index, value);
			}

			protected override string ReadFromDevice(IDPMDeviceSettings deviceSettings)
			{
				return deviceSettings.get_KeywordUsageString(Index);
			}

			public override bool IsForcedUpdate(IEnumerable<DeviceConfigurationValue> deviceConfigurationValues)
			{
				// The value is compared as text against $"{true}", which formats as "True", so the
				// flag only counts when it is stored in that exact casing. Any entry in the set
				// with that ID and value forces an update of this display name.
				return deviceConfigurationValues.Any(x => x.ConfigurationEntryId == ConfigurationEntryIds.Instance.Keyword_ForceUpdateOfKeywordDisplayNames && x.Value == $"{true}");
			}
		}

		/// <summary>
		/// The Keyword 1 display name.
		/// </summary>
		public class Keyword1DisplayName : KeywordDisplayNameBase<Keyword1Mandatory>
		{
			/// <summary>
			/// Keyword 1 uses index 0, the smart-button item sbcSTOPNEWFILE and the display item
			/// dspKeyword1.
			/// </summary>
			public Keyword1DisplayName()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword1DisplayName, "KEYWORD_KEYWORD1_DISPLAY_NAME", Keyword1Default, 0, dpmSmartButtonConfiguration.sbcSTOPNEWFILE, dpmDisplayAreaString.dspKeyword1)
			{
			}
		}

		/// <summary>
		/// The keyword 2 display name.
		/// </summary>
		public class Keyword2DisplayName : KeywordDisplayNameBase<Keyword2Mandatory>
		{
			/// <summary>
			/// Keyword 2 uses index 1, sbcSTOPPROCESSNEXT and dspKeyword2.
			/// </summary>
			public Keyword2DisplayName()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword2DisplayName, "KEYWORD_KEYWORD2_DISPLAY_NAME", Keyword2Default, 1, dpmSmartButtonConfiguration.sbcSTOPPROCESSNEXT, dpmDisplayAreaString.dspKeyword2)
			{
			}
		}

		/// <summary>
		/// The keyword 3 display name.
		/// </summary>
		public class Keyword3DisplayName : KeywordDisplayNameBase<Keyword3Mandatory>
		{
			/// <summary>
			/// Keyword 3 uses index 2, sbcSTOPDIKTATSTART and dspKeyword3.
			/// </summary>
			public Keyword3DisplayName()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword3DisplayName, "KEYWORD_KEYWORD3_DISPLAY_NAME", Keyword3Default, 2, dpmSmartButtonConfiguration.sbcSTOPDIKTATSTART, dpmDisplayAreaString.dspKeyword3)
			{
			}
		}

		/// <summary>
		/// The keyword 4 display name.
		/// </summary>
		public class Keyword4DisplayName : KeywordDisplayNameBase<Keyword4Mandatory>
		{
			/// <summary>
			/// Keyword 4 uses index 3, sbcSTOPOPENFOLDER and dspKeyword4.
			/// </summary>
			public Keyword4DisplayName()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword4DisplayName, "KEYWORD_KEYWORD4_DISPLAY_NAME", Keyword4Default, 3, dpmSmartButtonConfiguration.sbcSTOPOPENFOLDER, dpmDisplayAreaString.dspKeyword4)
			{
			}
		}

		/// <summary>
		/// Base class for KeywordMandatory.
		/// </summary>
		public abstract class KeywordMandatoryBase : PhilipsDpmConfigurationEntry<bool>
		{
			/// <summary>
			/// Index based on the Philips Keyword IDs, indexed by 0.
			/// </summary>
			protected abstract int Index { get; }


			/// <summary>
			/// Subclasses supply both the default and Index. The Index must match the display name
			/// for the same keyword.
			/// </summary>
			protected KeywordMandatoryBase(string id, string caption, bool isDefault)
				: base(id, caption, ConfigurationEntryValueDefinition.CreateCheckbox(isDefault))
			{
			}

			protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
			{
				try
				{
					deviceSettings.set_KeywordMandatory(Index, value);
				}
				catch (System.Runtime.InteropServices.COMException comEx)
				{
					// Still set the Mandatory value, but do not worry if the name (display name) has not been set.
					if (comEx.HResult != -2147218923)
					{
						throw;
					}
				}
			}

			protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
			{
				return deviceSettings.get_KeywordMandatory(Index);
			}
		}

		/// <summary>
		/// The mandatory configuration for "keyword 1"
		/// </summary>
		public class Keyword1Mandatory : KeywordMandatoryBase
		{
			public Keyword1Mandatory()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword1Mandatory, "MANDATORY_KEYWORD_KEYWORD1_DISPLAY_NAME", false)
			{
			}

			protected override int Index { get { return 0; } }
		}

		/// <summary>
		/// The mandatory configuration for "keyword 2"
		/// </summary>
		public class Keyword2Mandatory : KeywordMandatoryBase
		{
			/// <summary>
			/// Keyword 2 is the only keyword that is mandatory by default.
			/// </summary>
			public Keyword2Mandatory()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword2Mandatory, "MANDATORY_KEYWORD_KEYWORD2_DISPLAY_NAME", true)
			{
			}

			protected override int Index { get { return 1; } }
		}

		/// <summary>
		/// The mandatory configuration for "keyword 3"
		/// </summary>
		public class Keyword3Mandatory : KeywordMandatoryBase
		{
			public Keyword3Mandatory()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword3Mandatory, "MANDATORY_KEYWORD_KEYWORD3_DISPLAY_NAME", false)
			{
			}

			protected override int Index { get { return 2; } }
		}

		/// <summary>
		/// The mandatory configuration for "keyword 4"
		/// </summary>
		public class Keyword4Mandatory : KeywordMandatoryBase
		{
			public Keyword4Mandatory()
				: base(ConfigurationEntryIds.Instance.Keyword_Keyword4Mandatory, "MANDATORY_KEYWORD_KEYWORD4_DISPLAY_NAME", false)
			{
			}

			protected override int Index { get { return 3; } }
		}


		/// <summary>
		/// The obligatory keyword selection configuration.
		/// </summary>
		public class ObligatoryKeywordSelection : PhilipsDpmConfigurationEntry<bool>
		{
			public ObligatoryKeywordSelection()
				: base(ConfigurationEntryIds.Instance.Keyword_ObligatoryKeywordSelection, "KEYWORD_OBLIGATORY_KEYWORD_SELECTION", ConfigurationEntryValueDefinition.CreateCheckbox(ObligatoryKeywordSelectionDefault))
			{
				// This entry is marked device-only, unlike the group-only force-update flag.
				IsForDeviceOnly = true;
			}

			protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value)
			{
				deviceSettings.ObligatoryKeywordSelection = value;
			}

			protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings)
			{
				return deviceSettings.ObligatoryKeywordSelection;
			}
		}

		/// <summary>
		/// Force an update of all keyword display names (not a real device setting).
		/// </summary>
		public class ForceUpdateOfKeywordDisplayNames : ConfigurationEntry<bool>
		{
			/// <summary>
			/// This entry derives from ConfigurationEntry rather than PhilipsDpmConfigurationEntry
			/// and has no device read or write. It only controls IsForcedUpdate on the display
			/// names. It defaults to true, so display names are forced unless it is cleared.
			/// </summary>
			public ForceUpdateOfKeywordDisplayNames()
				: base(ConfigurationEntryIds.Instance.Keyword_ForceUpdateOfKeywordDisplayNames, "KEYWORD_FORCE_UPDATE_OF_KEYWORD_DISPLAY_NAMES", ConfigurationEntryValueDefinition.CreateCheckbox(true))
			{
				// The flag only exists at group level.
				IsForGroupOnly = true;
			}

			public override bool CanReadFromDevice
			{
				get
				{
					// The device holds no value for this flag, so it is never read back.
					return false;
				}
			}

			public override bool HasSpecialHandlingOnClient
			{
				get
				{
					// The client handles this entry itself instead of treating it as an ordinary
					// setting.
					return true;
				}
			}
		}
	}
}
