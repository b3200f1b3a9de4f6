/*
 * Loads and saves user settings, with each call returning a SettingsError, and exposes the
 * settings object.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Settings
{
    public interface IUserSettingsManager
    {
        UserSettings Settings { get; }

        SettingsError LoadSettings();

        SettingsError SaveSettings();
    }
}
