namespace Selravik.Neon.Client.Core.Settings
{
    /// <summary>
    /// Names of the client's configuration file and of its appSettings entries, as the
    /// configuration program reads and writes them.
    /// </summary>
    public static class SettingsConstants
    {
        public const string NeonConfigurationFileName = "Selravik.Neon.Client";
        public const string ConfigurationFileBackupName = NeonConfigurationFileName + ".backup";
        public const string ExeFileExtension = "exe";

        public const string AppSettingsSectionTag = "appSettings";
        public const string AddTag = "add";
        public const string AttributeKey = "key";
        public const string AttributeValue = "value";

        public const string ApiKey = SettingsKey.ApiKey;
        public const string ServerUrl = SettingsKey.ServerUrl;
        public const string Culture = SettingsKey.Culture;
        public const string DisplayProcessWindowOnChangesOnly = nameof(DisplayProcessWindowOnChangesOnly);
        public const string DoNotUpdateDevicesAfterSessionUnlock = nameof(DoNotUpdateDevicesAfterSessionUnlock);
    }
}
