/*
 * Exercises the tray menu as NeonViews.Configure wires it. Menu clicks must reach their actions:
 * the audio playback toggle saved to the user config file, update now, and exit. Messages sent
 * through the messenger must change the state of menu items. The constructor builds a
 * DeviceManager and AudioPlaybackTrayMenu over a server process and a fresh user config folder. It
 * uses KeyLocalization, so every item text is its resource key, and InlineDispatcher, so UI
 * updates run at once. Provider and MainWindow record their calls, and WaitUntil polls for effects
 * that arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Tests.Core;
using Selravik.Neon.Client.Tray;
using Selravik.Neon.Client.View;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;
using Xunit;

namespace Selravik.Neon.Client.Tests.Client
{
    /// <summary>
    /// The tray menu as NeonViews joins it: TrayIcon (WinForms, so Mono needs an X display, e.g. xvfb-run),
    /// AudioPlaybackTrayMenu and DeviceManager against the Neon server stand-in.
    /// </summary>
    public sealed class TrayIconTests : IDisposable
    {
        private readonly NeonServerProcess _server = new NeonServerProcess();
        private readonly string _userConfigPath = TestPaths.NewTempDirectory();
        private readonly Messenger _messenger = new Messenger();
        private readonly TrayIcon _trayIcon;
        private readonly AudioPlaybackTrayMenu _audioPlaybackTrayMenu;
        /// <summary>
        /// Counts UpdateNowAsync calls so the test can see that the UpdateNow item reached it.
        /// </summary>
        private readonly Provider _provider = new Provider();
        /// <summary>
        /// Records Close so the test can see that the Exit item reached the main window.
        /// </summary>
        private readonly MainWindow _mainWindow = new MainWindow();
        private readonly NeonViews _neonViews; // the messenger holds its handler weakly, as the container holds it in the client

        public TrayIconTests()
        {
            // no WinForms message loop runs here to take the test's await continuations
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var settings = _server.Settings();
            settings.Values[SettingsKey.UserConfigPath] = _userConfigPath;
            var logger = new TestLogger();
            var webClient = _server.CreateWebClient(settings);
            var userSettingsManager = new UserSettingsManager(settings, logger);
            var deviceManager = new DeviceManager(logger, webClient, settings, userSettingsManager, new FileAccessService(new FileService()));
            _trayIcon = new TrayIcon(_messenger, new KeyLocalization(), new InlineDispatcher());
            _audioPlaybackTrayMenu = new AudioPlaybackTrayMenu(_messenger, userSettingsManager, deviceManager, logger);
            _neonViews = new NeonViews(logger, _messenger, _mainWindow, null, _trayIcon, _provider, _audioPlaybackTrayMenu, webClient);
            // Configure joins the tray menu to the provider, the window and the messenger. Without
            // this call, clicks would not reach the recorders.
            _neonViews.Configure();
        }

        public void Dispose()
        {
            _trayIcon.Dispose();
            _server.Dispose();
        }

        private ToolStripMenuItem Item(MenuItemType type) => _trayIcon.MenuItems[type];

        /// <summary>
        /// Polls up to 200 × 25 ms, about 5 s, then asserts once more. A condition that never
        /// becomes true fails the test instead of hanging it.
        /// </summary>
        private static async Task WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++) await Task.Delay(25);
            Assert.True(condition());
        }

        [Fact]
        public async Task Menu_clicks_reach_their_actions_and_state_messages_update_the_menu()
        {
            // The item text equals the resource key because of KeyLocalization.
            Assert.Equal("LabelUpdateNow", Item(MenuItemType.UpdateNow).Text);
            await WaitUntil(() => Item(MenuItemType.AudioPlayback).Checked); // loaded from the server at start

            Item(MenuItemType.AudioPlayback).PerformClick();
            await WaitUntil(() => !Item(MenuItemType.AudioPlayback).Checked);
            // Unchecking is saved as JSON in user.config in the user config folder.
            Assert.Contains("\"IsAudioPlaybackEnabled\":false", File.ReadAllText(Path.Combine(_userConfigPath, "user.config")));

            Item(MenuItemType.UpdateNow).PerformClick();
            Item(MenuItemType.Exit).PerformClick();
            // Both clicks are checked together, since either action may complete asynchronously.
            await WaitUntil(() => _provider.UpdateNowCalls == 1 && _mainWindow.Closed);

            // as DeviceAdapterProvider sends it while a device is processed
            _messenger.Send<IEnumerable<MenuItemMessage>>(new[] { new MenuItemMessage(MenuItemType.UpdateNow, false, true, false), new MenuItemMessage(MenuItemType.Exit, false, true, false) });
            // Messenger.Send runs the handlers synchronously and the dispatcher runs inline, so
            // both items are already disabled with no waiting.
            Assert.False(Item(MenuItemType.UpdateNow).Enabled || Item(MenuItemType.Exit).Enabled);
        }

        [Fact]
        public void Audio_playback_item_is_disabled_when_the_account_or_the_feature_is_missing()
        {
            // IsAudioPlaybackEnabled is true, so a successful validation must both enable and
            // check the item.
            var settings = new JobImportSettingsModelForClient { IsAudioPlaybackEnabled = true };
            foreach (var error in new[] { ErrorType.AllowAudioPlaybackAccountMissing, ErrorType.AllowAudioPlaybackFeatureMissing })
            {
                // Each error type must disable the item. The success call that follows re-enables
                // it, so every pass of the loop starts from an enabled item.
                _audioPlaybackTrayMenu.UpdateAudioPlaybackMenuItem(ValidationResult<bool>.Failure(error), settings);
                // The error name is the assertion message, so a failure shows which error type did
                // not disable the item.
                Assert.False(Item(MenuItemType.AudioPlayback).Enabled, error.ToString());
                _audioPlaybackTrayMenu.UpdateAudioPlaybackMenuItem(ValidationResult<bool>.Success(true), settings);
                Assert.True(Item(MenuItemType.AudioPlayback).Enabled && Item(MenuItemType.AudioPlayback).Checked);
            }
        }

        private class Provider : IDeviceAdapterProvider
        {
            public int UpdateNowCalls { get; private set; }
            public void Initialize() { }
            public void Deinitialize() { }
            public Task UpdateNowAsync()
            {
                UpdateNowCalls++;
                return Task.CompletedTask;
            }
        }

        private class MainWindow : IMainWindow
        {
            public bool Closed { get; private set; }
            public void Close() => Closed = true;
        }
    }
}
