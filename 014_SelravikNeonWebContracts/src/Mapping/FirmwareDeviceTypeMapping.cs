/*
 * Relates firmware families to the device type GUIDs they serve, and sorts device types into
 * mobile or stationary, using two static tables and extension methods. GetFirmwareDeviceType scans
 * the family table for the list that contains a GUID. GetDeviceTypeIdentifiers indexes that table
 * directly by family. IsMobile and IsStationary test membership in a separate fixed array that
 * does not depend on the family table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Web.Contracts.Mapping
{
    public static class FirmwareDeviceTypeMapping
    {
        /// <summary>
        /// Maps each family to its device types, and each identifier name appears under one family
        /// only. OlympusDS7000 has no entry, so GetDeviceTypeIdentifiers throws
        /// KeyNotFoundException for it. A device type added elsewhere must also be listed here, or
        /// GetFirmwareDeviceType will throw for it.
        /// </summary>
        private static readonly IDictionary<FirmwareDeviceType, List<Guid>> s_mapping =
            new Dictionary<FirmwareDeviceType, List<Guid>>
            {
                {
                    FirmwareDeviceType.PhilipsSpeechMikePremiumRev1,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.SpeechMike3500Rev1,
                        DeviceTypeIdentifier.SpeechMike3510Rev1,
                        DeviceTypeIdentifier.SpeechMike3520Rev1,
                        DeviceTypeIdentifier.SpeechMike3600Rev1,
                        DeviceTypeIdentifier.SpeechMike3610Rev1
                    }
                },
                {
                    FirmwareDeviceType.PhilipsSpeechMikePremiumRev2,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.SpeechMike3500Rev2,
                        DeviceTypeIdentifier.SpeechMike3510Rev2,
                        DeviceTypeIdentifier.SpeechMike3520Rev2,
                        DeviceTypeIdentifier.SpeechMike3600Rev2,
                        DeviceTypeIdentifier.SpeechMike3610Rev2
                    }
                },
                {
                    FirmwareDeviceType.PhilipsSpeechMikePremiumTouch,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.SpeechMike3700,
                        DeviceTypeIdentifier.SpeechMike3710,
                        DeviceTypeIdentifier.SpeechMike3720,
                        DeviceTypeIdentifier.SpeechMike3800,
                        DeviceTypeIdentifier.SpeechMike3810
                    }
                },
                {
                    FirmwareDeviceType.PhilipsSpeechMikePremiumAir,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.SpeechMike4000,
                        DeviceTypeIdentifier.SpeechMike4010
                    }
                },
                {
                    FirmwareDeviceType.OlympusRecMic,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.RecMic4010,
                        DeviceTypeIdentifier.RecMic4015,
                        DeviceTypeIdentifier.RecMic4100,
                        DeviceTypeIdentifier.RecMic4110
                    }
                },
                {
                    FirmwareDeviceType.OmSystemRecMic,
                    new List<Guid> {
                        DeviceTypeIdentifier.RecMic4010N
                    }
                },
                {
                    FirmwareDeviceType.PhilipsDPM8000Series,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.DPM8000,
                        DeviceTypeIdentifier.DPM8200,
                        DeviceTypeIdentifier.DPM8500
                    }
                },
                {
                    FirmwareDeviceType.OlympusDS9000,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.DS9000,
                    }
                },
                {
                    FirmwareDeviceType.OlympusDS9500,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.DS9500,
                    }
                },
                {
                    FirmwareDeviceType.OmSystemDS9100,
                    new List<Guid>
                    {
                        DeviceTypeIdentifier.DS9100,
                    }
                }
            };

        public static FirmwareDeviceType GetFirmwareDeviceType(this Guid deviceTypeIdentifier)
        {
            // This is a linear scan over every list. First throws InvalidOperationException when
            // no list contains the GUID; there is no fallback family. If two lists ever held the
            // same GUID, the first matching entry in enumeration order would win.
            return s_mapping.First(x => x.Value.Contains(deviceTypeIdentifier)).Key;
        }

        public static List<Guid> GetDeviceTypeIdentifiers(this FirmwareDeviceType firmwareDeviceType)
        {
            // Returns the stored list itself, not a copy, so callers must not add or remove items.
            // Doing so would change the shared mapping for every later call.
            return s_mapping[firmwareDeviceType];
        }

        /// <summary>
        /// Only the DPM and DS identifiers count as mobile. Every other GUID, including one absent
        /// from s_mapping, is treated as stationary.
        /// </summary>
        private static readonly Guid[] s_mobileDeviceTypeIdentifiers =
        {
            DeviceTypeIdentifier.DPM8000,
            DeviceTypeIdentifier.DPM8200,
            DeviceTypeIdentifier.DPM8500,
            DeviceTypeIdentifier.DS9000,
            DeviceTypeIdentifier.DS9100,
            DeviceTypeIdentifier.DS9500
        };

        public static bool IsMobile(this Guid deviceTypeIdentifier)
        {
            return s_mobileDeviceTypeIdentifiers.Any(x => x == deviceTypeIdentifier);
        }

        /// <summary>
        /// This is a plain negation of IsMobile, so SpeechMike4000 or an unrecognised GUID returns
        /// true.
        /// </summary>
        public static bool IsStationary(this Guid deviceTypeIdentifier)
        {
            return !IsMobile(deviceTypeIdentifier);
        }
    }
}
