/*
 * Maps one bit of the device's beep-event flags to a checkbox entry. Each subclass supplies its
 * own oaBeepEvents flag, and writing sets or clears only that bit while leaving the other events
 * untouched.
 */
using interop.OlyAudCom;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Configurations.Olympus.Ds.Sections
{
    public abstract class BeepEvent : OlympusDsConfigurationEntry<bool>
    {
        /// <summary>
        /// The single flag this entry owns in the shared beep-event set, fixed at construction.
        /// </summary>
        private readonly oaBeepEvents _enumFlag;

        protected BeepEvent(oaBeepEvents enumFlag, string id, string caption, IConfigurationEntryValueDefinition valueDefinition)
            : base(id, caption, valueDefinition)
        {
            _enumFlag = enumFlag;
        }

        protected override void WriteToDevice(OlympusDsDeviceSettings deviceSettings, bool value)
        {
            if (value)
            {
                deviceSettings.OADvrSettings.Advanced_General_BeepEventType |= _enumFlag;
            }
            else
            {
                deviceSettings.OADvrSettings.Advanced_General_BeepEventType &= ~_enumFlag;
            }
        }

        protected override bool ReadFromDevice(OlympusDsDeviceSettings deviceSettings)
        {
            var beepEvents = deviceSettings.OADvrSettings.Advanced_General_BeepEventType;
            // Masks the stored set with the flag and compares the result to the whole flag, so a
            // flag with several bits reads true only when all of them are set.
            return (_enumFlag & beepEvents) == _enumFlag;
        }
    }
}
