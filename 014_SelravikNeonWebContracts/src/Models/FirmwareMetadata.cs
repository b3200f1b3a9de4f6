/*
 * Wraps a FirmwareVersion with a flag saying whether that version is already uploaded.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareMetadata
    {
        public FirmwareVersion Version { get; set; }
        public bool IsVersionAlreadyUploaded { get; set; }
    }
}
