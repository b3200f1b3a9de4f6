/*
 * Groups a device, its target firmware version and the local firmware file path.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Device
{
    public class FirmwareUpdateData
    {
        public IDevice Device { get; set; }
        public FirmwareVersion TargetVersion { get; set; }
        public string FirmwareFilePath { get; set; }
    }
}
