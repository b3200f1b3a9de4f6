/*
 * Pairs one group id with the array of device ids it targets.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class GroupDeviceAssignModel
    {
        public int GroupId { get; set; }
        public int[] DeviceIds { get; set; }
    }
}
