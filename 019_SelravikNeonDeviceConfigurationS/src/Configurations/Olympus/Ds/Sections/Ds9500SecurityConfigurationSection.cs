/*
 * Adds nothing to the shared DS security section for the DS9500.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Ds9500SecurityConfigurationSection : DsSecurityConfigurationSection
    {
    }
}
