/*
 * Reacts to Windows session switch events. Lock and unlock update the user session status, and
 * console connect or disconnect initializes or deinitializes the device adapters. Nothing happens
 * until Initialize subscribes to the static SystemEvents.SessionSwitch event.
 */
using Microsoft.Win32;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Services;

namespace Selravik.Neon.Client.Core.Monitoring;

public class SystemEventsMonitor
{
    private readonly ILogger _logger;
    private readonly IDeviceAdapterProvider _deviceAdapterProvider;
    private readonly ISystemUserSessionService _systemUserSessionService;

    public SystemEventsMonitor(ILogger logger, IDeviceAdapterProvider deviceAdapterProvider, ISystemUserSessionService systemUserSessionService)
    {
        _logger = logger;
        _deviceAdapterProvider = deviceAdapterProvider;
        _systemUserSessionService = systemUserSessionService;
    }

    public void Initialize()
    {
        // Each call adds another subscription, so calling this twice runs the handler twice for
        // each event.
        SystemEvents.SessionSwitch += OnSessionSwitch;
    }

    private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
    {
        // Every reason is logged at Debug level, including those the switch below ignores, such as
        // remote connects or logons.
        _logger.Debug($"Neon received {e.Reason} event from windows.");

        switch (e.Reason)
        {
            case SessionSwitchReason.SessionLock:
                _systemUserSessionService.Status = SystemUserSessionStatus.Locked;
                break;
            case SessionSwitchReason.SessionUnlock:
                _systemUserSessionService.Status = SystemUserSessionStatus.UnLocked;
                break;
            // Console connect and disconnect go to the adapter provider, not the session status,
            // so Status stays unchanged for them.
            case SessionSwitchReason.ConsoleConnect:
                _logger.Info($"Neon received {e.Reason} event from windows and initializes device adapters.");
                _deviceAdapterProvider.Initialize();
                break;
            case SessionSwitchReason.ConsoleDisconnect:
                _logger.Info($"Neon received {e.Reason} event from windows and deinitializes device adapters.");
                _deviceAdapterProvider.Deinitialize();
                break;
        }
    }
}
