/*
 * Pairs one firmware id with the array of device ids it targets.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareDeviceAssignModel
    {
        public int FirmwareId { get; set; }
        public int[] DeviceIds { get; set; }
    }
}
