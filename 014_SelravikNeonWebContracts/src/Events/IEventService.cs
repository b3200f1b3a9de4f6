/*
 * Declares async hooks for group creation and for the steps before and after a group is assigned
 * to a device.
 */
using Selravik.Neon.Web.Contracts.Models;

using System.Threading.Tasks;


namespace Selravik.Neon.Web.Contracts.Events
{
    public interface IEventService
    {
        Task GroupCreatedAsync(int groupId);

        Task AfterAssigningGroupAssignedToDevice(int deviceId, bool isSuccessfulAssignment);

        Task BeforeAssigningNewGroupToDevice(int deviceId);
    }
}
