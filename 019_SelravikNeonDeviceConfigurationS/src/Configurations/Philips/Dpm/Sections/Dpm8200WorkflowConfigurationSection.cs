/*
 * Keeps the base DPM workflow section for this model without changes.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Philips.Dpm.Sections {
  public class Dpm8200WorkflowConfigurationSection : DpmWorkflowConfigurationSection {
  }
}
