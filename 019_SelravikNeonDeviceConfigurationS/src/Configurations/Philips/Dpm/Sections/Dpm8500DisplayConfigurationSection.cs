using PIA.DpmCtrlLib;
using System.Linq;
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Core.Extensions;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8500DisplayConfigurationSection : DpmDisplayConfigurationSection {
    public override System.Collections.Generic.IEnumerable<IConfigurationEntry> ConfigurationEntries {
      get {
        var result = base.ConfigurationEntries.ToArray();
        foreach (var item in result) {
          if (item.Id.In(
            ConfigurationEntryIds.Instance.Display_Line1,
            ConfigurationEntryIds.Instance.Display_Line2,
            ConfigurationEntryIds.Instance.Display_Line3,
            ConfigurationEntryIds.Instance.Display_Line4)) {
            AddBarcodeDropdownItem(item);

            if (item.Id == ConfigurationEntryIds.Instance.Display_Line3) {
              item.ValueDefinition.SetDefaultValue(dpmDisplayAreaString.dpmDisplayStringLag);
            }
          }
        }

        return result;
      }
    }

    /// <summary>
    /// Builds a value description that pairs the barcode display value with its strings id and
    /// inserts it into the entry's item list through InsertFromEnd with offset 2; it runs once per
    /// display-line entry on each read of ConfigurationEntries.
    /// </summary>
    static void AddBarcodeDropdownItem(IConfigurationEntry configurationEntry) {
      const dpmDisplayAreaString newItem = dpmDisplayAreaString.dpmDisplayStringBarCode;
      const string newItemStringsId = "DISPLAY_LINE_BARCODE";
      var description = ValueDescriptionItem.Create(newItem, newItemStringsId);

      configurationEntry.ValueDefinition.Items.InsertFromEnd(description, 2);
    }
  }
}
