/*
 * Offers a scan-barcode choice on the stop-related settings of smart buttons 1 and 3, working on
 * an array copy of the inherited buttons entries. Each of the four matching entries gets the new
 * item inserted into its value list through InsertFromEnd with offset 1, and other entries are
 * returned unchanged.
 */
using System.Linq;
using PIA.DpmCtrlLib;
using Selravik.Core.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8500ButtonsConfigurationSection : DpmButtonsConfigurationSection {
    public override System.Collections.Generic.IEnumerable<IConfigurationEntry> ConfigurationEntries {
      get {
        var result = base.ConfigurationEntries.ToArray();
        foreach (var item in result) {
          if (item.Id.In(
            ConfigurationEntryIds.Instance.Buttons_SmartButton1_StopNewEmptyFile,
            ConfigurationEntryIds.Instance.Buttons_SmartButton1_Stop,
            ConfigurationEntryIds.Instance.Buttons_SmartButton3_StopNewEmptyFile,
            ConfigurationEntryIds.Instance.Buttons_SmartButton3_Stop)) {
            item.ValueDefinition.Items.InsertFromEnd(
              ValueDescriptionItem.Create(dpmSmartButtonConfiguration.dpmConfScanBarcode, "BUTTONS_SMART_SCAN_BARCODE"), 1);

            // Only button 1's two stop variants default to barcode scanning; button 3 just offers
            // it.
            if (item.Id.In(
              ConfigurationEntryIds.Instance.Buttons_SmartButton1_StopNewEmptyFile,
              ConfigurationEntryIds.Instance.Buttons_SmartButton1_Stop)) {
              item.ValueDefinition.SetDefaultValue(dpmSmartButtonConfiguration.dpmConfScanBarcode);
            }
          }
        }

        return result;
      }
    }
  }
}
