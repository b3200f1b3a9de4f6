/*
 * Checkbox entry, on by default, that sets or clears the notification bit in the device's
 * beep-event flags through the BeepEvent base.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class Notification : BeepEvent
    {
        public Notification()
            : base(oaBeepEvents.OA_BEEPEVENTS_NOTIFICATION, ConfigurationEntryIds.Instance.Device_Notification, "DEVICE_NOTIFICATION", ConfigurationEntryValueDefinition.CreateCheckbox(true))
        {
        }
    }
}
