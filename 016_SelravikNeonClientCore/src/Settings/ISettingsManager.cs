namespace Selravik.Neon.Client.Core.Settings
{
    /// <summary>
    /// The keyName example follows the nesting in SettingsKey: class JobImport, constant
    /// JobBackupPath.
    /// </summary>
    public interface ISettingsManager
    {
        /// <summary>
        /// Returns the specified property or field within the current settings.
        /// </summary>
        /// <typeparam name="T">The type of the value to be returned.</typeparam>
        /// <param name="keyName">The path to the value within the user settings as string, e.g. "JobImport.JobBackupPath".</param>
        /// <returns>The value from the settings.</returns>
        T GetSetting<T>(string keyName);
    }
}
