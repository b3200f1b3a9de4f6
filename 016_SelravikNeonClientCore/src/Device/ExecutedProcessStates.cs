/*
 * Remembers the last process state registered for each device, matched by UniqueKey, and uses it
 * to decide whether a device's protocol page can be skipped. RegisterExecution adds an entry the
 * first time a key is seen and afterwards only replaces its state, keeping the first device
 * object. ShouldSkipProtocolPage is true only for stationary device types, when nothing is
 * actively operating now, or when a device connection triggered the run, nothing was processed yet
 * and the last registered state records a successful firmware update.
 */
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Web.Contracts.Mapping;

namespace Selravik.Neon.Client.Core.Device
{
    public class ExecutedProcessStates
    {
        /// <summary>
        /// One entry per UniqueKey, searched linearly.
        /// </summary>
        private readonly List<Item> _states = new List<Item>();

        public void RegisterExecution(IDevice device, IProcessState processState)
        {
            var item = FindMatchingItem(device);
            if (item == null)
            {
                _states.Add(new Item(device, processState));
            }
            else
            {
                item.ProcessState = processState;
            }
        }

        /// <summary>
        /// Both branches require a stationary type, so any other device never skips the page.
        /// </summary>
        public bool ShouldSkipProtocolPage(IDevice device, UpdateTrigger updateTrigger, IProcessState currentProcessState)
        {
            return IsAutomaticReconnectAfterSuccessfulFirmwareUpdate(device, updateTrigger, currentProcessState)
                || HasDoneNothingForStationaryDevice(device, currentProcessState);
        }

        private bool IsAutomaticReconnectAfterSuccessfulFirmwareUpdate(IDevice device, UpdateTrigger updateTrigger, IProcessState currentProcessState)
        {
            return FirmwareDeviceTypeMapping.IsStationary(device.Type)
                && updateTrigger == UpdateTrigger.DeviceConnected
                && !currentProcessState.HasProcessedAnything
                && WasLastFirmwareUpdateSuccessful(device);
        }

        private bool HasDoneNothingForStationaryDevice(IDevice device, IProcessState currentProcessState)
        {
            return FirmwareDeviceTypeMapping.IsStationary(device.Type)
                && !currentProcessState.OperationActivations.HasAnyActiveOperation;
        }

        private bool WasLastFirmwareUpdateSuccessful(IDevice device)
        {
            // Checks the previously registered state, not the current one; a device never
            // registered counts as unsuccessful.
            return GetProcessState(device)?.FirmwareUpdate.UpdateSuccessful ?? false;
        }

        private Item FindMatchingItem(IDevice device)
        {
            return _states.FirstOrDefault(d => d.Device.UniqueKey == device.UniqueKey);
        }

        private IProcessState GetProcessState(IDevice device)
        {
            return FindMatchingItem(device)?.ProcessState;
        }

        private class Item
        {
            public IDevice Device { get; }

            public IProcessState ProcessState { get; set; }

            public Item(IDevice device, IProcessState processState)
            {
                Device = device;
                ProcessState = processState;
            }
        }
    }
}
