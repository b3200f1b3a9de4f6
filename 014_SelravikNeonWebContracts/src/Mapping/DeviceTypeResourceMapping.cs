/*
 * Maps device type GUIDs to display labels taken from the DeviceTypes class and exposes the lookup
 * as an extension method on Guid. Every lookup rebuilds the table, so the labels are read fresh
 * from DeviceTypes each time. An unlisted GUID gives null rather than an exception.
 */
using Selravik.Neon.Web.Contracts.Localization;
using Selravik.Neon.Web.Contracts.Types;
using System;
using System.Collections.Generic;

namespace Selravik.Neon.Web.Contracts.Mapping
{
    public static class DeviceTypeResourceMapping
    {
        /// <summary>
        /// This is expression-bodied (=&gt;), not a field, so every access builds a new dictionary
        /// and re-reads every label; ContainsKey and the indexer below each get their own copy. A
        /// new device type needs a pair here. A repeated GUID key makes the initializer throw
        /// ArgumentException on the first access, not at type load.
        /// </summary>
        private static IDictionary<Guid, string> Mapping => new Dictionary<Guid, string>
        {
            { DeviceTypeIdentifier.SpeechMike3500Rev1, DeviceTypes.Label_SpeechMike3500Rev1 },
            { DeviceTypeIdentifier.SpeechMike3500Rev2, DeviceTypes.Label_SpeechMike3500Rev2 },
            { DeviceTypeIdentifier.SpeechMike3510Rev1, DeviceTypes.Label_SpeechMike3510Rev1 },
            { DeviceTypeIdentifier.SpeechMike3510Rev2, DeviceTypes.Label_SpeechMike3510Rev2 },
            { DeviceTypeIdentifier.SpeechMike3520Rev1, DeviceTypes.Label_SpeechMike3520Rev1 },
            { DeviceTypeIdentifier.SpeechMike3520Rev2, DeviceTypes.Label_SpeechMike3520Rev2 },
            { DeviceTypeIdentifier.SpeechMike3600Rev1, DeviceTypes.Label_SpeechMike3600Rev1 },
            { DeviceTypeIdentifier.SpeechMike3600Rev2, DeviceTypes.Label_SpeechMike3600Rev2 },
            { DeviceTypeIdentifier.SpeechMike3610Rev1, DeviceTypes.Label_SpeechMike3610Rev1 },
            { DeviceTypeIdentifier.SpeechMike3610Rev2, DeviceTypes.Label_SpeechMike3610Rev2 },
            { DeviceTypeIdentifier.SpeechMike3700, DeviceTypes.Label_SpeechMike3700 },
            { DeviceTypeIdentifier.SpeechMike3710, DeviceTypes.Label_SpeechMike3710 },
            { DeviceTypeIdentifier.SpeechMike3720, DeviceTypes.Label_SpeechMike3720 },
            { DeviceTypeIdentifier.SpeechMike3800, DeviceTypes.Label_SpeechMike3800 },
            { DeviceTypeIdentifier.SpeechMike3810, DeviceTypes.Label_SpeechMike3810 },
            { DeviceTypeIdentifier.SpeechMike4000, DeviceTypes.Label_SpeechMike4000 },
            { DeviceTypeIdentifier.SpeechMike4010, DeviceTypes.Label_SpeechMike4010 },
            { DeviceTypeIdentifier.RecMic4010N, DeviceTypes.Label_RecMic4010N },
            { DeviceTypeIdentifier.RecMic4010, DeviceTypes.Label_RecMic4010 },
            { DeviceTypeIdentifier.RecMic4015, DeviceTypes.Label_RecMic4015 },
            { DeviceTypeIdentifier.RecMic4100, DeviceTypes.Label_RecMic4100 },
            { DeviceTypeIdentifier.RecMic4110, DeviceTypes.Label_RecMic4110 },
            { DeviceTypeIdentifier.DPM8000, DeviceTypes.Label_DPM8000 },
            { DeviceTypeIdentifier.DPM8200, DeviceTypes.Label_DPM8200 },
            { DeviceTypeIdentifier.DPM8500, DeviceTypes.Label_DPM8500 },
            { DeviceTypeIdentifier.DS9000, DeviceTypes.Label_DS9000 },
            { DeviceTypeIdentifier.DS9500, DeviceTypes.Label_DS9500 },
            { DeviceTypeIdentifier.DS9100, DeviceTypes.Label_DS9100 },
        };

        /// <summary>
        /// For example, DeviceTypeIdentifier.DS9000.GetDeviceTypeName() yields the Label_DS9000
        /// text. Callers must handle null for any GUID missing from the table.
        /// </summary>
        public static string GetDeviceTypeName(this Guid deviceType)
        {
            if (!Mapping.ContainsKey(deviceType))
            {
                return null;
            }

            return Mapping[deviceType];
        }
    }
}
