/*
 * Event data carrying the device that an adapter's connect or disconnect event concerns.
 */
using System;

namespace Selravik.Neon.Client.Core.Device
{
    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs (IDevice device)
            => Device = device;
        public IDevice Device { get; }
    }
}
