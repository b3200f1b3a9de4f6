/*
 * Backend calls for devices: create or update one and get an integer back, mark a task as failed,
 * and fetch a firmware update task for a version string.
 */
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public interface IDeviceEndpoint
    {
        Task<int> CreateOrUpdateAsync(DeviceModel deviceModel);

        Task DeviceTaskFailedAsync(int taskId);

        Task<FirmwareUpdateTaskModel> GetFirmwareUpdateTaskAsync(int deviceId, string firmwareVersion);
    }
}
