/*
 * Adds nothing to the shared DS device section for the DS9500.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Ds9500DeviceConfigurationSection : DsDeviceConfigurationSection
    {
    }
}
