/*
 * Changes one inherited DPM buttons entry for this model: the slide switch defaults to the
 * four-position switch's stop position, and all other base entries pass through unchanged.
 */
using System.Linq;
using PIA.DpmCtrlLib;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8200ButtonsConfigurationSection : DpmButtonsConfigurationSection {
    public override System.Collections.Generic.IEnumerable<IConfigurationEntry> ConfigurationEntries {
      get {
        // Copied into an array once, so the edited objects are the ones returned.
        var result = base.ConfigurationEntries.ToArray();
        foreach (var item in result) {
          if (item.Id == ConfigurationEntryIds.Instance.Buttons_SlideSwitch) {
            item.ValueDefinition.SetDefaultValue(dpmFourPosSwitch.dpmFourPosSwitchStop);
          }
        }

        return result;
      }
    }
  }
}
