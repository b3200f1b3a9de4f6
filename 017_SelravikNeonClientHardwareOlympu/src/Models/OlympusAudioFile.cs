using interop.OlyAudCom;
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Hardware.Olympus.Models
{
    public class OlympusAudioFile : AudioFile
    {
        /// <summary>
        /// The SDK file object that copy and delete work on.
        /// </summary>
        public OADeviceFile DeviceFile { get; set; }
    }
}
