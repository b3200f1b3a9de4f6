/*
 * Records which source last configured a section and when.
 */
using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationSource
{
    public DeviceConfigurationSource(SectionEnum section, DeviceConfigurationSourceEnum configurationSource, DateTime lastChange)
    {
        Section = section;
        ConfigurationSource = configurationSource;
        LastChange = lastChange;
    }

    /// <summary>
    /// The parameterless constructor leaves LastChange null until the deserializer sets it.
    /// </summary>
    [Obsolete("used for Json Deserialization only", false)]
    public DeviceConfigurationSource()
    {
    }

    public SectionEnum Section { get; set; }
    public DeviceConfigurationSourceEnum ConfigurationSource { get; set; }

    public DateTime? LastChange { get; set; }
}
