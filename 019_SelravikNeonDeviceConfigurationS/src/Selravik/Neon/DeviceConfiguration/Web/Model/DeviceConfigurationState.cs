/*
 * Holds a flag for whether values should be updated, plus an optional error.
 */
namespace Selravik.Neon.DeviceConfiguration.Web.Model
{
    public class DeviceConfigurationState
    {
        public bool ShouldUpdateValues { get; set; }

        public DeviceConfigurationStateErrorEnum? Error { get; set; }
    }
}
