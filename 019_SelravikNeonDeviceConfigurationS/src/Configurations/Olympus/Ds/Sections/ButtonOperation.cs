/*
 * Checkbox entry, off by default, that turns the button-operation beep on or off by toggling its
 * single bit through the BeepEvent base.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public class ButtonOperation : BeepEvent
    {
        public ButtonOperation()
            : base(oaBeepEvents.OA_BEEPEVENTS_BUTTON_OPERATION, ConfigurationEntryIds.Instance.Device_ButtonOperation, "DEVICE_BUTTON_OPERATION", ConfigurationEntryValueDefinition.CreateCheckbox(false))
        {
        }
    }
}
