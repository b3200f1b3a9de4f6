/*
 * Pairs a configuration entry with its current value and the time that value was last read from
 * the device.
 */
using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class CurrentConfiguration : ICurrentConfiguration
{
    public IConfigurationEntry ConfigurationEntry { get; set; } = null!;

    public object CurrentValue { get; set; } = null!;

    public DateTime LastReadFromDeviceTimeStamp { get; set; }
}
