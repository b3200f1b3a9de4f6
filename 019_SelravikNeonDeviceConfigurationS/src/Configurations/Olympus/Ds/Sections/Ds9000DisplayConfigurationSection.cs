/*
 * Gives the DS9000 its own display section type, adding nothing to the inherited DS section.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Ds9000DisplayConfigurationSection : DsDisplayConfigurationSection
    {
    }
}
