/*
 * Drives the tray's audio playback menu item by sending a MenuItemMessage through the messenger
 * rather than touching the menu directly. UpdateAudioPlaybackMenuItemAsync asks the device manager
 * for import permission and job import settings, and derives the enabled and checked state from
 * them. ToggleAudioPlaybackAsync flips the current device-side value, saves it into the user
 * settings and republishes the item. Failures are logged and leave the menu unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Tray
{
    public class AudioPlaybackTrayMenu : IAudioPlaybackTrayMenu
    {
        private readonly IMessenger _messenger;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IDeviceManager _deviceManager;
        private readonly ILogger _logger;

        public AudioPlaybackTrayMenu(IMessenger messenger, IUserSettingsManager userSettingsManager,
            IDeviceManager deviceManager, ILogger logger)
        {
            _messenger = messenger;
            _userSettingsManager = userSettingsManager;
            _deviceManager = deviceManager;
            _logger = logger;
        }

        public async Task UpdateAudioPlaybackMenuItemAsync()
        {
            var canImportJobs = await _deviceManager.CanImportJobsAsync();
            // The settings error is discarded here, unlike in ToggleAudioPlaybackAsync.
            var (jobImportSettings, _) = await _deviceManager.GetJobImportSettingsAsync();

            UpdateAudioPlaybackMenuItem(canImportJobs, jobImportSettings);
        }

        public void UpdateAudioPlaybackMenuItem(ValidationResult<bool> canImportJobs, JobImportSettingsModelForClient jobImportSettings)
        {
            // Either error disables the item, because both flags are folded into isEnabled below.
            // For example, AllowAudioPlaybackFeatureMissing gives isVisible false, so the item is
            // sent with enabled false. Any other error, or none, leaves it enabled.
            var isEnabled = canImportJobs.Error != ErrorType.AllowAudioPlaybackAccountMissing;
            var isVisible = canImportJobs.Error != ErrorType.AllowAudioPlaybackFeatureMissing;
            var isChecked = jobImportSettings.IsAudioPlaybackEnabled;

            SetAudioPlaybackMenuItem(isEnabled && isVisible, isChecked);
        }

        public async Task ToggleAudioPlaybackAsync()
        {
            // The current state is read from the device manager's settings, not from the user
            // settings that get written below.
            var (jobImportSettings, error) = await _deviceManager.GetJobImportSettingsAsync();

            if (error != SettingsError.None)
            {
                ShowLogError("loading job import settings");
                return;
            }

            var isChecked = jobImportSettings.IsAudioPlaybackEnabled;
            isChecked = !isChecked;

            // The old value is kept so that a failed save can restore the in-memory settings to
            // match what is on disk.
            var previousIsChecked = _userSettingsManager.Settings.IsAudioPlaybackEnabled;
            _userSettingsManager.Settings.IsAudioPlaybackEnabled = isChecked;

            if (_userSettingsManager.SaveSettings() != SettingsError.None)
            {
                _userSettingsManager.Settings.IsAudioPlaybackEnabled = previousIsChecked;
                ShowLogError("saving user settings");
                return;
            }

            // Only reached after a successful save. isEnabled defaults to true, so a toggle
            // republishes the item as enabled.
            SetAudioPlaybackMenuItem(isChecked: isChecked);
        }

        private void SetAudioPlaybackMenuItem(bool isEnabled = true, bool isChecked = false)
        {
            // A one-element sequence is sent typed as IEnumerable<MenuItemMessage>, the type
            // recipients must register for. The third constructor argument is always true here.
            _messenger.Send<IEnumerable<MenuItemMessage>>(new[] { new MenuItemMessage(MenuItemType.AudioPlayback, isEnabled, true, isChecked) });
        }

        private void ShowLogError(string failingAction)
        {
            _logger.Error($"Audio playback menu item could not be toggled. An error occurred when {failingAction}.");
        }
    }
}
