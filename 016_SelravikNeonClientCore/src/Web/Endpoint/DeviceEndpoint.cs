/*
 * Calls the device routes of NeonWebApiRoutes through IWebClient, filling in the route
 * placeholders. The firmware version is escaped with Uri.EscapeDataString, so a value with spaces
 * or slashes becomes a single path segment; for example, "1.2 beta" becomes "1.2%20beta".
 */
using System;
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Rest;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public class DeviceEndpoint : IDeviceEndpoint
    {
        private readonly IWebClient _webClient;

        public DeviceEndpoint(IWebClient webClient)
        {
            _webClient = webClient;
        }

        /// <summary>
        /// The server answers with the device id as an int, which the web client deserializes.
        /// </summary>
        public Task<int> CreateOrUpdateAsync(DeviceModel deviceModel)
            => _webClient.PostAsync<int>(NeonWebApiRoutes.CreateOrUpdateDevice, deviceModel);

        /// <summary>
        /// The task id is placed into the route, and the post is sent with a null body.
        /// </summary>
        public Task DeviceTaskFailedAsync(int taskId)
            => _webClient.PostAsync(NeonWebApiRoutes.DeviceTaskFailed.Replace("{taskId}", taskId.ToString()), null);

        /// <summary>
        /// Null when the server has no pending task for the device (no content).
        /// </summary>
        public Task<FirmwareUpdateTaskModel> GetFirmwareUpdateTaskAsync(int deviceId, string firmwareVersion)
            => _webClient.GetAsync<FirmwareUpdateTaskModel>(NeonWebApiRoutes.FirmwareUpdateTask
                .Replace("{deviceId}", deviceId.ToString())
                .Replace("{firmwareVersion}", Uri.EscapeDataString(firmwareVersion)));
    }
}
