/*
 * A value waiting to be written to a device: entry id, caption, target text and a forced-update
 * flag that defaults to false.
 */
using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class DeviceConfigurationPendingValue
{

    public DeviceConfigurationPendingValue(string configurationEntryId, string caption, string targetValue, bool forceUpdate = false)
    {
        ConfigurationEntryId = configurationEntryId;
        Caption = caption;
        TargetValue = targetValue;
        ForceUpdate = forceUpdate;
    }


    public string ConfigurationEntryId { get; set; }

    public string Caption { get; }

    public string TargetValue { get; }


    /// <summary>
    /// The caption is translated and an empty or null old value shows as "---". For example, old ""
    /// and target "ON" give "Caption: --- --&gt; ON".
    /// </summary>
    public string ToString(Func<string,string> translate, string oldValue) => 
        $"{translate(Caption)}: {(string.IsNullOrEmpty(oldValue) ? "---" : oldValue)} --> {TargetValue}";


    public bool ForceUpdate { get; }
}
