/*
 * Reads typed values by key from an application settings object, and adds a helper that turns the
 * Culture setting into a CultureInfo.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace Selravik.Neon.Client.Core.Settings
{
    public class SettingsManager : ISettingsManager
    {
        private readonly SettingsBase _settings;

        public SettingsManager(SettingsBase settings)
        {
            _settings = settings;
        }

        public T GetSetting<T>(string keyName)
        {
            // A direct cast, so a stored value of another type throws instead of giving a default.
            return (T) _settings[keyName];
        }
    }

    public static class SettingsManagerExtensionss
    {
        public static bool TryGetCulture(this ISettingsManager settingsManager, out CultureInfo culture)
        {
            culture = null; 
            try
            {
                var cultureName = settingsManager.GetSetting<string>("Culture");

                if (String.IsNullOrEmpty(cultureName))
                {
                    return false;
                }

                culture = new CultureInfo(cultureName);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing setting or an unknown culture name, returns false
                // with culture left null.
                return false; 
            }
        }
    }
}
