/*
 * Connects the tray icon's context menu to the actions behind it. Configure first sets up the
 * dispatcher helper and the tray icon and starts loading the audio playback menu item without
 * waiting for it. It then subscribes to GenericMessage<MenuItemType> messages and sends each
 * clicked item to its own handler. The support window is the only handler with shared state: a
 * lock-guarded flag lets only one support window be open at a time, and a repeat click brings the
 * open one to the front instead.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Selravik.Core.Extensions;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.Client.Tray;
using Selravik.Neon.Client.View;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client
{
    public class NeonViews
    {
        private readonly ILogger _logger;
        private readonly IMessenger _messenger;
        private readonly IMainWindow _mainWindow;
        private readonly IServiceLocator _serviceLocator;
        private readonly ITrayIcon _trayIcon;
        private readonly IDeviceAdapterProvider _deviceAdapterProvider;
        private readonly IAudioPlaybackTrayMenu _audioPlaybackTrayMenu;
        private readonly IWebClient _webClient;

        public NeonViews(ILogger logger, IMessenger messenger, IMainWindow mainWindow,
            IServiceLocator serviceLocator, ITrayIcon trayIcon,
            IDeviceAdapterProvider deviceAdapterProvider, IAudioPlaybackTrayMenu audioPlaybackTrayMenu,
            IWebClient webClient)
        {
            _logger = logger;
            _messenger = messenger;
            _mainWindow = mainWindow;
            _serviceLocator = serviceLocator;
            _trayIcon = trayIcon;
            _deviceAdapterProvider = deviceAdapterProvider;
            _audioPlaybackTrayMenu = audioPlaybackTrayMenu;
            _webClient = webClient;
        }

        public void Configure()
        {
            // MVVM Light's DispatcherHelper.Initialize captures the dispatcher of the calling
            // thread, so Configure has to be called on the UI thread.
            DispatcherHelper.Initialize();

            _trayIcon.Initialize();

            // The task is not awaited, so startup carries on while the menu item loads; the called
            // method catches and logs its own exceptions.
            InitializeAudioPlaybackMenuItemAsync().Ignore();

            // The handler is an async lambda used as an Action, so the messenger's send returns at
            // the handler's first await rather than when the action finishes.
            _messenger.Register<GenericMessage<MenuItemType>>(this, async message =>
            {
                _logger.Info($"Context menu {message.Content} clicked");
                switch (message.Content)
                {
                    case MenuItemType.UpdateNow:
                        await UpdateNowAsync();
                        break;
                    case MenuItemType.AudioPlayback:
                        await ToggleAudioPlaybackAsync();
                        break;
                    case MenuItemType.OpenLog:
                        OpenLog();
                        break;
                    case MenuItemType.Support:
                        await OpenSupportWindowAsync();
                        break;
                    case MenuItemType.Exit:
                        Exit();
                        break;
                    default:
                        // A MenuItemType value with no case here throws inside the handler.
                        throw new ArgumentOutOfRangeException();
                }
            }, false);
        }

        /// <summary>
        /// Catches every exception and logs it, so the fire-and-forget call from Configure never
        /// surfaces an error.
        /// </summary>
        private async Task InitializeAudioPlaybackMenuItemAsync()
        {
            try
            {
                await _audioPlaybackTrayMenu.UpdateAudioPlaybackMenuItemAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Initialize audio playback menu item failed.");
            }
        }

        private async Task ToggleAudioPlaybackAsync()
        {
            await _audioPlaybackTrayMenu.ToggleAudioPlaybackAsync();
        }

        private async Task UpdateNowAsync()
        {
            await _deviceAdapterProvider.UpdateNowAsync();
        }

        /// <summary>
        /// Passes the logger's current file name to Process.Start, and does nothing if that file
        /// does not exist.
        /// </summary>
        private void OpenLog()
        {
            var filename = _logger.GetCurrentLogFileName();
            if (File.Exists(filename))
            {
                Process.Start(filename);
            }
        }

        /// <summary>
        /// _lock guards _isSupportWindowOpen; _supportWindowParameter keeps the open window's
        /// parameter so a later click can bring that window forward.
        /// </summary>
        private readonly object _lock = new object();
        private bool _isSupportWindowOpen;
        private ApplicationWindowViewParameter _supportWindowParameter;

        private async Task OpenSupportWindowAsync()
        {
            // Checking and setting the flag under one lock means two quick clicks cannot both get
            // past the check and open two windows.
            lock (_lock)
            {
                if (_isSupportWindowOpen)
                {
                    // The null-conditional covers the first opening, where the flag is already set
                    // but the parameter has not yet been created.
                    _supportWindowParameter?.BringDialogToTheFront();
                    return;
                }

                _isSupportWindowOpen = true;
            }

            // Comes back null if the settings request fails, and the support view then receives
            // null CustomerSettings.
            var customerSettings = await GetCustomerSettingsAsync();

            _supportWindowParameter = new ApplicationWindowViewParameter
            {
                HasCloseButton = true,
                IsAlwaysOnTop = false
            };
            var window = _serviceLocator.GetInstance<Window>("ApplicationWindowKey");
            // The window resolved under "ApplicationWindowKey" must have a DataContext that
            // implements INavigator<ApplicationWindowViewParameter>; otherwise this cast throws.
            var navigator = (INavigator<ApplicationWindowViewParameter>)window.DataContext;
            // Navigation is where the window's view model subscribes to this parameter's events,
            // including ShowUserControlRequested, so it must run before ShowUserControl.
            await navigator.NavigateToAsync(_supportWindowParameter);
            _supportWindowParameter.ShowUserControl(
                "SupportKey",
                new SupportViewParameter
                {
                    CustomerSettings = customerSettings
                });
            // The window's view model calls OnProcessingFinished on this parameter when the window
            // closes, so the flag below is cleared only after that point.
            await _supportWindowParameter.WaitForProcessingFinishedAsync();

            lock (_lock)
            {
                _isSupportWindowOpen = false;
            }
        }

        /// <summary>
        /// Any exception from the web call is swallowed and turned into a null result.
        /// </summary>
        private async Task<CustomerSettingsModel> GetCustomerSettingsAsync()
        {
            try
            {
                return await _webClient.Settings.GetCustomerSettingsAsync();
            }
            catch
            {
                return null;
            }
        }

        private void Exit()
        {
            _mainWindow.Close();
        }
    }
}
