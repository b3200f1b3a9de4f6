/*
 * Holds string keys for views. Each constant uses nameof, so its value equals its own identifier;
 * for example, FirmwareUpdateKey is "FirmwareUpdateKey", and renaming a constant changes its key.
 */
namespace Selravik.Neon.Client.Core.Presentation
{
    /// <summary>
    /// Enumerates keys for registered presentation views.
    /// </summary>
    public static class ViewKey
    {
        public const string ApplicationWindowKey = nameof(ApplicationWindowKey);
        public const string FirmwareUpdateKey = nameof(FirmwareUpdateKey);
        public const string JobImportKey = nameof(JobImportKey);
        public const string DeviceConfigurationUpdateKey = nameof(DeviceConfigurationUpdateKey);
        public const string ProtocolKey = nameof(ProtocolKey);
        public const string SupportKey = nameof(SupportKey);
    }
}
