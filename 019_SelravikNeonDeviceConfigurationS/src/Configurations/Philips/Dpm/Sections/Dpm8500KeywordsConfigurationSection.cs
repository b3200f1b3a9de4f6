/*
 * Extends the base DPM keywords section with barcode-scan checkboxes for keywords 1 to 4.
 * ConfigurationEntries appends four barcode entries after the inherited ones, and each overridden
 * display-name factory adds a label setter aimed at the matching barcode entry type. Keyword 3 is
 * singled out: its display name defaults to "Barcode", its mandatory flag defaults to true, and
 * its barcode checkbox starts checked. Each barcode entry reads and writes the device's
 * KeywordBarcodeScan setting at a zero-based keyword index.
 */
using PIA.DpmCtrlLib;
using System.Collections.Generic;
using System.Linq;
using Selravik.Core.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8500KeywordsConfigurationSection : DpmKeywordsConfigurationSection {
    /// <summary>
    /// Default display name that CreateKeyword3DisplayName gives keyword 3, the keyword whose
    /// barcode checkbox starts checked.
    /// </summary>
    public const string Keyword3Default = @"Barcode";

    protected override Keyword1DisplayName CreateKeyword1DisplayName() {
      var result = base.CreateKeyword1DisplayName();
      AddLabelSetters<Keyword1Barcode>(result);
      return result;
    }

    protected override Keyword2DisplayName CreateKeyword2DisplayName() {
      var result = base.CreateKeyword2DisplayName();
      AddLabelSetters<Keyword2Barcode>(result);
      return result;
    }

    protected override Keyword3DisplayName CreateKeyword3DisplayName() {
      var result = base.CreateKeyword3DisplayName();
      result.ValueDefinition.SetDefaultValue(Keyword3Default);
      AddLabelSetters<Keyword3Barcode>(result);
      return result;
    }

    protected override Keyword4DisplayName CreateKeyword4DisplayName() {
      var result = base.CreateKeyword4DisplayName();
      AddLabelSetters<Keyword4Barcode>(result);
      return result;
    }

    protected override Keyword3Mandatory CreateKeyword3Mandatory() {
      var result = base.CreateKeyword3Mandatory();
      result.ValueDefinition.SetDefaultValue(true);
      return result;
    }

    /// <summary>
    /// Appends one label setter, created for the control of type TKeywordBarcode, after any
    /// existing setters, and replaces Options.LabelSetters with the new array instead of changing
    /// it in place.
    /// </summary>
    static void AddLabelSetters<TKeywordBarcode>(IConfigurationEntry configurationEntry) where TKeywordBarcode : ConfigurationEntry, new() {
      var options = configurationEntry.ValueDefinition.Options;
      options.LabelSetters = options.LabelSetters.Concat(LabelSetter.CreateForControlLabel<TKeywordBarcode>().ToSingleObjectArray()).ToArray();
    }

    /// <summary>
    /// Inherited entries come first, then the four barcode entries in keyword order; the iterator
    /// creates new barcode entry instances on every enumeration.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IConfigurationEntry> ConfigurationEntries 
      => base.ConfigurationEntries
        .Concat(GetBarcodeKeywordConfigurationEntries());

    System.Collections.Generic.IEnumerable<IConfigurationEntry> GetBarcodeKeywordConfigurationEntries() {
      yield return new Keyword1Barcode();
      yield return new Keyword2Barcode();
      yield return new Keyword3Barcode();
      yield return new Keyword4Barcode();
    }

    /// <summary>
    /// Base for the keyword barcode checkboxes: a bool entry whose abstract Index selects the
    /// zero-based keyword slot passed to the device's KeywordBarcodeScan accessors, so
    /// Keyword1Barcode uses 0 and Keyword4Barcode uses 3.
    /// </summary>
    public abstract class KeywordBarcodeBase<TMandatoryCheckbox> : PhilipsDpmConfigurationEntry<bool> where TMandatoryCheckbox : KeywordMandatoryBase, new() {
      protected abstract int Index { get; }
      protected KeywordBarcodeBase(string id, string caption, bool isDefault) : base(id, caption, ConfigurationEntryValueDefinition.CreateCheckbox(isDefault)) {
      }

      /// <summary>
      /// Writes the checkbox state for this entry's keyword slot only.
      /// </summary>
      protected override void WriteToDevice(IDPMDeviceSettings deviceSettings, bool value) {
        deviceSettings.set_KeywordBarcodeScan(Index, value);
      }

      protected override bool ReadFromDevice(IDPMDeviceSettings deviceSettings) => 
        deviceSettings.get_KeywordBarcodeScan(Index);
    }

    public class Keyword1Barcode : KeywordBarcodeBase<Keyword1Mandatory> {
      public Keyword1Barcode() : base(
        ConfigurationEntryIds.Instance.Keyword_Keyword1Barcode,
        "BARCODE_KEYWORD1_DISPLAY_NAME",
        false) {
      }
      protected override int Index => 0;
    }

    public class Keyword2Barcode : KeywordBarcodeBase<Keyword2Mandatory> {
      public Keyword2Barcode() : base(
        ConfigurationEntryIds.Instance.Keyword_Keyword2Barcode,
        "BARCODE_KEYWORD2_DISPLAY_NAME",
        false) {
      }
      protected override int Index => 1;
    }

    /// <summary>
    /// Only keyword 3's barcode checkbox defaults to checked, in line with its "Barcode" display
    /// name default and its mandatory default of true.
    /// </summary>
    public class Keyword3Barcode : KeywordBarcodeBase<Keyword3Mandatory> {
      public Keyword3Barcode() : base(
        ConfigurationEntryIds.Instance.Keyword_Keyword3Barcode,
        "BARCODE_KEYWORD3_DISPLAY_NAME",
        true) {
      }
      protected override int Index => 2;
    }

    public class Keyword4Barcode : KeywordBarcodeBase<Keyword4Mandatory> {
      public Keyword4Barcode() : base(
        ConfigurationEntryIds.Instance.Keyword_Keyword4Barcode,
        "BARCODE_KEYWORD4_DISPLAY_NAME",
        false) {
      }
      protected override int Index => 3;
    }
  }
}
