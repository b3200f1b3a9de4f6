/*
 * Reports a firmware change as an immutable pair of current and new firmware ids and versions. The
 * values can be set only through the constructor, and the getter-only properties expose them
 * unchanged.
 */
namespace Selravik.Neon.Web.Contracts.Responses
{
    public class FirmwareResponse
    {
        public FirmwareResponse(int currentFirmwareId, string currentFirmwareVersion,
            int newFirmwareId, string newFirmwareVersion)
        {
            CurrentFirmwareId = currentFirmwareId;
            CurrentFirmwareVersion = currentFirmwareVersion;
            NewFirmwareId = newFirmwareId;
            NewFirmwareVersion = newFirmwareVersion;
        }

        public int CurrentFirmwareId { get; }
        public string CurrentFirmwareVersion { get; }
        public int NewFirmwareId { get; }
        public string NewFirmwareVersion { get; }
    }
}
