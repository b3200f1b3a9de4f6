/*
 * Event data for a device error: the affected device plus an error message.
 */
namespace Selravik.Neon.Client.Core.Device
{
    public class DeviceErrorEventArgs : DeviceEventArgs
    {
        public DeviceErrorEventArgs (IDevice device, string errorMessage) : base (device)
            => ErrorMessage = errorMessage;
        public string ErrorMessage { get; }
    }
}
