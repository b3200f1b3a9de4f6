/*
 * Collects the values waiting to be written to one device type, plus a flag for syncing the
 * computer time.
 */
using System.Collections.Generic;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationPendingUpdate
{
    public DeviceTypeEnum DeviceType { get; set; }
    public List<DeviceConfigurationPendingValue> Values { get; init; } = new();
    public bool ShouldSyncComputerTime { get; set; }
}
