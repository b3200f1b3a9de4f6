using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Client.Hardware.Olympus.Models.SupportedDevices
{
    /// <summary>
    /// Device names as the Olympus SDK reports them, mapped to the Neon device types.
    /// </summary>
    internal static class SupportedDevices
    {
        public static IDictionary<string, Guid> KnownDevices => new Dictionary<string, Guid>
        {
            {"DS-9000", DeviceTypeIdentifier.DS9000},
            {"DS-9100", DeviceTypeIdentifier.DS9100},
            {"DS-9500", DeviceTypeIdentifier.DS9500},
            {"RM-4010", DeviceTypeIdentifier.RecMic4010},
            {"RM-4010N", DeviceTypeIdentifier.RecMic4010N},
            {"RM-4015", DeviceTypeIdentifier.RecMic4015},
            {"RM-4100", DeviceTypeIdentifier.RecMic4100},
            {"RM-4110", DeviceTypeIdentifier.RecMic4110},
        };

        /// <summary>
        /// Digital voice recorders (DS) hold files and settings; RecMic microphones do not.
        /// </summary>
        public static bool IsDvrDevice(Guid deviceType)
            => new[] { DeviceTypeIdentifier.DS9000, DeviceTypeIdentifier.DS9100, DeviceTypeIdentifier.DS9500 }.Contains(deviceType);
    }
}
