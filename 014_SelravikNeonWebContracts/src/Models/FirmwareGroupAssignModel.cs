/*
 * Pairs one firmware id with the array of group ids it targets.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class FirmwareGroupAssignModel
    {
        public int FirmwareId { get; set; }
        public int[] GroupIds { get; set; }
    }
}
