/*
 * Checkbox entry, on by default, that sets or clears the pre-end bit in the device's beep-event
 * flags through BeepEvent.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class PreEnd : BeepEvent
    {
        public PreEnd()
            : base(oaBeepEvents.OA_BEEPEVENTS_PRE_END, ConfigurationEntryIds.Instance.Device_PreEnd, "DEVICE_PRE_END", ConfigurationEntryValueDefinition.CreateCheckbox(true))
        {
        }
    }
}
