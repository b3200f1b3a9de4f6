/*
 * Bundles target values, group target values and per-section sources for a device configuration.
 * The check method validates only TargetValues.
 */
using System;
using System.Collections.Generic;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationValues
{
    /// <summary>
    /// Throws on the first value lacking a source, testing Source before LastChange, so a value
    /// missing both reports "no source". An empty sequence passes.
    /// </summary>
    public void EnsureLastChangeAndSourcesAreNotNullInTargetValues()
    {
        foreach (var v in TargetValues)
        {
            if (!v.Source.HasValue)
            {
                throw new InvalidOperationException("no source");
            }

            if (!v.LastChange.HasValue)
            {
                throw new InvalidOperationException("no lastChange");
            }
        }
    }

    public IEnumerable<DeviceConfigurationValue> TargetValues { get; set; } = Array.Empty<DeviceConfigurationValue>();
    public IEnumerable<DeviceConfigurationValue> GroupTargetValues { get; set; } = Array.Empty<DeviceConfigurationValue>();
    public IEnumerable<DeviceConfigurationSource> ConfigurationSources { get; set; } = Array.Empty<DeviceConfigurationSource>();
}
