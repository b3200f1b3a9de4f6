/*
 * Wraps the device-configuration routes of NeonWebApiRoutes. Each method fills in the device id
 * and hands the route to the IWebClient's get or post call, returning that task without awaiting
 * it. Only placeholder substitution happens here; serialization, sending and error handling belong
 * to the web client.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Web.Contracts.Rest;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public class DeviceConfigurationEndpoint : IDeviceConfigurationEndpoint
    {
        private readonly IWebClient _webClient;

        public DeviceConfigurationEndpoint(IWebClient webClient)
        {
            _webClient = webClient;
        }

        /// <summary>
        /// Replaces every "{deviceId}" with the id. For example, 42 with DeviceConfigurationState
        /// gives "api/neon/client/device-configuration/42/state".
        /// </summary>
        private static string Route(string route, int deviceId) => route.Replace("{deviceId}", deviceId.ToString());

        public Task<DeviceConfigurationState> GetDeviceConfigurationStateAsync(int deviceId)
            => _webClient.GetAsync<DeviceConfigurationState>(Route(NeonWebApiRoutes.DeviceConfigurationState, deviceId));

        public Task<IEnumerable<DeviceConfigurationWorkflow>> GetWorkflowsPreparedForDevice(int deviceId)
            => _webClient.GetAsync<IEnumerable<DeviceConfigurationWorkflow>>(Route(NeonWebApiRoutes.WorkflowsPreparedForDevice, deviceId));

        public Task<DeviceConfigurationPendingUpdate> GetPendingUpdateAsync(int deviceId)
            => _webClient.GetAsync<DeviceConfigurationPendingUpdate>(Route(NeonWebApiRoutes.PendingUpdate, deviceId));

        public Task UpdateDeviceConfigurationFromDeviceAsync(int deviceId, IEnumerable<DeviceConfigurationValue> targetValues)
            => _webClient.PostAsync(Route(NeonWebApiRoutes.UpdateDeviceConfigurationFromDevice, deviceId), targetValues);

        public Task UpdateWorkflowsFromDeviceAsync(int deviceId, IEnumerable<DeviceConfigurationWorkflow> workflows)
            => _webClient.PostAsync(Route(NeonWebApiRoutes.UpdateWorkflowsFromDevice, deviceId), workflows);

        /// <summary>
        /// The device id is filled in first and then "{updateState}", using the enum member's name
        /// as the route expects. The post has no body.
        /// </summary>
        public Task FinishDeviceUpdate(int deviceId, DeviceConfigurationUpdateState updateState)
            => _webClient.PostAsync(Route(NeonWebApiRoutes.FinishDeviceUpdate, deviceId).Replace("{updateState}", updateState.ToString()), null);
    }
}
