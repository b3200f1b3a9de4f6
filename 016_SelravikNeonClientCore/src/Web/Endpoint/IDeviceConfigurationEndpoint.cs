/*
 * Asynchronous backend calls for a device's configuration, each keyed by an integer device id.
 * They read the configuration state, the prepared workflows and the pending update, send the
 * values and workflows read from the device, and finish the update with a final state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.Web.Contracts.Types;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public interface IDeviceConfigurationEndpoint
    {
        Task<DeviceConfigurationState> GetDeviceConfigurationStateAsync(int deviceId);

        Task<IEnumerable<DeviceConfigurationWorkflow>> GetWorkflowsPreparedForDevice(int deviceId);

        Task<DeviceConfigurationPendingUpdate> GetPendingUpdateAsync(int deviceId);

        Task UpdateDeviceConfigurationFromDeviceAsync(int deviceId, IEnumerable<DeviceConfigurationValue> targetValues);

        Task UpdateWorkflowsFromDeviceAsync(int deviceId, IEnumerable<DeviceConfigurationWorkflow> workflows);

        Task FinishDeviceUpdate(int deviceId, DeviceConfigurationUpdateState updateState);
    }
}
