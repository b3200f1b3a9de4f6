/*
 * Checkbox entry, off by default, that sets or clears the recording start/stop bit in the device's
 * beep-event flags through the BeepEvent base.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class RecordingStartStop : BeepEvent
    {
        public RecordingStartStop()
            : base(oaBeepEvents.OA_BEEPEVENTS_RECORDING_START_STOP, ConfigurationEntryIds.Instance.Device_RecordingStartStop, "DEVICE_RECORDING_START_STOP", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
