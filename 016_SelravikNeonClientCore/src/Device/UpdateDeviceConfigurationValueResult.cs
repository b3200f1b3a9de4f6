/*
 * Reports the value a configuration entry had on the device before a write, and whether the write
 * changed it.
 */
namespace Selravik.Neon.Client.Core.Device
{
    public class UpdateDeviceConfigurationValueResult
    {
        public UpdateDeviceConfigurationValueResult(string oldValueOnDevice, ChangeTypeEnum changeType)
        {
            OldValueOnDevice = oldValueOnDevice;
            ChangeType = changeType;
        }

        public string OldValueOnDevice { get; }

        public ChangeTypeEnum ChangeType { get; }
    }
}
