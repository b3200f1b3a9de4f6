/*
 * Records the result of applying one pending device configuration value. A non-null Exception
 * marks the value as failed, and DeviceConfigurationUpdateState counts it as an error.
 */
using System;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class DeviceConfigurationProcessedValue
{
    public DeviceConfigurationProcessedValue(DeviceConfigurationPendingValue pendingValue)
    {
        PendingValue = pendingValue;
    }

    public DeviceConfigurationPendingValue PendingValue { get; }
    public Exception Exception { get; set; }
    public string OldValue { get; set; }
    public bool HideInProtocolView { get; set; }
}
