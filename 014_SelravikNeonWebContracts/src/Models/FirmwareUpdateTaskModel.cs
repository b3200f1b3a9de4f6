/*
 * Links an update task id to a device and to a firmware by id and version string.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareUpdateTaskModel
    {
        public int TaskId { get; set; }
        public int DeviceId { get; set; }
        public int FirmwareId { get; set; }
        public string FirmwareVersion { get; set; }
    }
}
