/*
 * Keeps the base DPM buttons section for this model without changes.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8000ButtonsConfigurationSection : DpmButtonsConfigurationSection {
  }
}
