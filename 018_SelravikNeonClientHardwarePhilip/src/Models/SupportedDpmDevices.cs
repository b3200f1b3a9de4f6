/*
 * Maps DPM model names to device type identifiers. It also tests whether a device name has the DPM
 * prefix.
 */
using System;
using System.Collections.Generic;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Client.Hardware.Philips.Models
{
    internal static class SupportedDpmDevices
    {
        public static IDictionary<string, Guid> KnownDevices => new Dictionary<string, Guid>
        {
            {"DPM8000", DeviceTypeIdentifier.DPM8000},
            {"DPM8200", DeviceTypeIdentifier.DPM8200},
            {"DPM8500", DeviceTypeIdentifier.DPM8500},
        };

        /// <summary>
        /// This is only a prefix test, so a DPM name that is not a key in KnownDevices still
        /// passes, and a null name throws.
        /// </summary>
        public static bool IsDpmDevice(string deviceName) => deviceName.StartsWith("DPM");
    }
}
