/*
 * Checkbox entry, on by default, that sets or clears the error bit in the device's beep-event
 * flags through the BeepEvent base.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Error : BeepEvent
    {
        public Error()
            : base(oaBeepEvents.OA_BEEPEVENTS_ERROR, ConfigurationEntryIds.Instance.Device_Error, "DEVICE_ERROR", ConfigurationEntryValueDefinition.CreateCheckbox(true))
        {
        }
    }
}
