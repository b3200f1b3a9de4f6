/*
 * Adds nothing to the shared DS keywords section for the DS9500.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Ds9500KeywordsConfigurationSection : DsKeywordsConfigurationSection
    {

    }
}
