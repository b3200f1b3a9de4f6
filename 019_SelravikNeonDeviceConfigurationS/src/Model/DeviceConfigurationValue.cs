/*
 * A single entry value stored as text, with an optional last-change time and source.
 */
using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationValue
{
    public DeviceConfigurationValue(string configurationEntryId, string value)
    {
        ConfigurationEntryId = configurationEntryId;
        Value = value;
    }

    /// <summary>
    /// This constructor is marked obsolete so code does not use it; a serializer calls it and then
    /// sets the properties.
    /// </summary>
    [Obsolete("used for Json Deserialization only", false)]
    public DeviceConfigurationValue()
    {
    }

    public string ConfigurationEntryId { get; set; } = null!;
    public string? Value { get; set; }
    public DateTime? LastChange { get; set; }
    public DeviceConfigurationSourceEnum? Source { get; set; }
}
