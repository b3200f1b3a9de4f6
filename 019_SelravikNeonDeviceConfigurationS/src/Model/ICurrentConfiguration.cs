/*
 * Pairs an entry with its current untyped value and the time it was last read from a device.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface ICurrentConfiguration
    {
        IConfigurationEntry ConfigurationEntry { get; set; }

        object CurrentValue { get; set; }

        DateTime LastReadFromDeviceTimeStamp { get; set; }
    }
}
