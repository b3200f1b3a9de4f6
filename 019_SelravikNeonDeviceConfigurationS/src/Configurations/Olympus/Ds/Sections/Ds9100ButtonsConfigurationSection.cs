/*
 * DS9100 buttons section, inheriting every entry from DsButtonsConfigurationSection unchanged.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Ds9100ButtonsConfigurationSection : DsButtonsConfigurationSection
    {
    }
}
