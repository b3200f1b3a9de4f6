/*
 * Reports, for one group id and name, the firmware version assigned to it.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class GroupAssignedFirmwareModel
    {
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string AssignedFirmwareVersion { get; set; }
    }
}
