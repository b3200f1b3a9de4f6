/*
 * Mutable data record naming an optional workflow item, with its ordering position and key flag.
 */
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class DeviceConfigurationWorkflowOptionalItem
    {
        public string OptionalItemName { get; set; }
        public int Order { get; set; }
        public bool IsKey { get; set; }
    }
}
