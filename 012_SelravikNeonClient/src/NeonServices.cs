/*
 * Starts the client's background services once the container exists. It takes the device adapter
 * provider and the system events monitor from injection, and Configure initializes them.
 */
using Autofac.Extras.CommonServiceLocator;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Monitoring;

namespace Selravik.Neon.Client
{
    public class NeonServices
    {
        private readonly IDeviceAdapterProvider _deviceAdapterProvider;

        private readonly SystemEventsMonitor _systemEventsMonitor;

        public NeonServices(IDeviceAdapterProvider deviceAdapterProvider, SystemEventsMonitor systemEventsMonitor)
        {
            _deviceAdapterProvider = deviceAdapterProvider;
            _systemEventsMonitor = systemEventsMonitor;
        }

        /// <summary>
        /// Initializes the device adapters before the system events monitor, in that order.
        /// </summary>
        public void Configure()
        {
            _deviceAdapterProvider.Initialize();
            _systemEventsMonitor.Initialize();
        }
    }
}
