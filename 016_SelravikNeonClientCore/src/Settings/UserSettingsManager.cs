/*
 * Keeps the current user settings in memory, plus a copy of what was last loaded or written. The
 * file is user.config inside the folder from the UserConfigPath setting, with environment
 * variables expanded. LoadSettings replaces the current settings from that file, or with defaults
 * when the file is missing or unreadable. SaveSettings diffs the two copies, writes JSON only when
 * something changed and then makes the written state the new baseline. Errors are logged and
 * returned as SettingsError values rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Selravik.Core.Helpers;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Logger;

namespace Selravik.Neon.Client.Core.Settings
{
    /// <summary>
    /// Saves/loads user settings to/from JSON file.
    /// </summary>
    public class UserSettingsManager : IUserSettingsManager
    {
        private const string UserConfigFilename = "user.config";

        public UserSettings Settings { get; private set; } = new UserSettings();
        
        private readonly string _userConfigPath;
        private readonly ILogger _logger;
        /// <summary>
        /// Deep copy of the last loaded or saved settings; SaveSettings diffs Settings against it,
        /// so callers may edit Settings in place.
        /// </summary>
        private UserSettings _userSettingsOnDisk;

        public UserSettingsManager(ISettingsManager settingsManager, ILogger logger)
        {
            // Throws at construction when the setting is null, so the path is never null later.
            _userConfigPath = settingsManager.GetSetting<string>("UserConfigPath") ?? throw new ArgumentException("Setting 'UserConfigPath' must not be null.");
            _logger = logger;
        }

        public SettingsError LoadSettings()
        {
            string userConfigPath = null;

            try
            {
                userConfigPath = GetUserConfigFilePath();

                if (System.IO.File.Exists(userConfigPath))
                {
                    // load settings from file
                    var settingsJson = System.IO.File.ReadAllText(userConfigPath);
                    // JSON that deserializes to null, such as an empty file, counts as a load
                    // failure and ends in defaults.
                    SetSettings(JsonConvert.DeserializeObject<UserSettings>(settingsJson) ??
                                throw new InvalidDataException("settings file contains no settings"));
                    _logger.Info($"UserSettings loaded from '{userConfigPath}'");
                }
                else
                {
                    // no settings file
                    SetSettings(new UserSettings());
                    _logger.Info($"No UserSettings file found in '{userConfigPath}'; use default settings instead.");
                }
                return SettingsError.None;
            }
            catch (Exception ex)
            {
                // could not load settings, create new settings instead
                _logger.Warning(ex, $"UserSettings could not be loaded from '{userConfigPath}', error: {ex.Message}; use default settings instead.");
                // Defaults replace the current settings even after an earlier successful load, and
                // the baseline is reset to match them.
                SetSettings(new UserSettings());
                return SettingsError.UserSettingsError;
            }
        }

        private void SetSettings(UserSettings settings)
        {
            Settings = settings;
            _userSettingsOnDisk = CloneHelper.Clone(settings);
        }

        public SettingsError SaveSettings()
        {
            var diff = DiffUtility.GetDiffs(_userSettingsOnDisk, Settings);

            // With no changes since the last load or save there is no file access, and the call
            // succeeds.
            if (diff.Length == 0)
            {
                return SettingsError.None;
            }

            string userConfigPath = null;

            try
            {
                userConfigPath = GetUserConfigFilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(userConfigPath) ??
                                          throw new InvalidOperationException("cannot get directory name"));

                var settingsJson = JsonConvert.SerializeObject(Settings);
                System.IO.File.WriteAllText(userConfigPath, settingsJson);
                _logger.Info($"UserSettings saved to '{userConfigPath}'.{Environment.NewLine}Changes:{Environment.NewLine}{string.Join(Environment.NewLine, diff.Select(d => d.ToString("Old Value", "New Value")))}");

                // Refreshing the baseline keeps the same changes from being written again; if
                // writing fails, the old baseline stays and the next save tries again.
                SetSettings(Settings);

                return SettingsError.None;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, $"UserSettings could not be saved to '{userConfigPath}'. Error: {ex.Message}");
                return SettingsError.UserSettingsError;
            }
        }

        private string GetUserConfigFilePath()
        {
            return Path.Combine(Environment.ExpandEnvironmentVariables(_userConfigPath), UserConfigFilename);
        }
    }
}
