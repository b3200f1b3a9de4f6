/*
 * Combines a target version string with the FirmwareDeviceType it applies to.
 */
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareVersion
    {
        public string TargetVersion { get; set; }
        public FirmwareDeviceType FirmwareDeviceType { get; set; }
    }
}
