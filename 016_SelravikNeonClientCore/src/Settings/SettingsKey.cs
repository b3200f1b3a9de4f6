/*
 * Names setting keys as string constants, grouped in nested static classes for audio playback,
 * firmware auto update and job import. Each value comes from nameof, so it equals the bare
 * identifier, and the nested class name is not part of the string. For example,
 * SettingsKey.JobImport.JobBackupPath is just "JobBackupPath", while ISettingsManager.GetSetting
 * documents the dotted path "JobImport.JobBackupPath", which this constant alone does not form.
 */
namespace Selravik.Neon.Client.Core.Settings
{
    public static class SettingsKey
    {
        public const string ServerUrl = nameof(ServerUrl);
        public const string Culture = nameof(Culture);
        public const string ApiKey = nameof(ApiKey);
        public const string BackendConnectRetries = nameof(BackendConnectRetries);
        public const string UserConfigPath = nameof(UserConfigPath);
        public const string IsResultWindowDisplayDurationEnabled = nameof(IsResultWindowDisplayDurationEnabled);
        public const string ResultWindowDisplayDuration = nameof(ResultWindowDisplayDuration);

        /// <summary>
        /// Keys for sound playback: a master switch, the choice of the connected device, the
        /// start-copying cue and its job-count threshold.
        /// </summary>
        public static class AudioPlayback
        {
            public const string IsAudioPlaybackEnabled = nameof(IsAudioPlaybackEnabled);
            public const string PlaySoundsOnConnectedDevice = nameof(PlaySoundsOnConnectedDevice);
            public const string IsStartCopyingSoundEnabled = nameof(IsStartCopyingSoundEnabled);
            public const string PlayStartCopyingSoundWhenMoreThanXJobsToImport = nameof(PlayStartCopyingSoundWhenMoreThanXJobsToImport);
        }

        /// <summary>
        /// Six flags, one for each combination of mobile or stationary device with one of the three
        /// UpdateTrigger cases: AppStart, DeviceConnected and UpdateNow.
        /// </summary>
        public static class FirmwareAutoUpdate
        {
            public const string IsMobileFirmwareAutoUpdateAfterConnectEnabled = nameof(IsMobileFirmwareAutoUpdateAfterConnectEnabled);
            public const string IsMobileFirmwareAutoUpdateAfterStartEnabled = nameof(IsMobileFirmwareAutoUpdateAfterStartEnabled);
            public const string IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled = nameof(IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled);
            public const string IsStationaryFirmwareAutoUpdateAfterConnectEnabled = nameof(IsStationaryFirmwareAutoUpdateAfterConnectEnabled);
            public const string IsStationaryFirmwareAutoUpdateAfterStartEnabled = nameof(IsStationaryFirmwareAutoUpdateAfterStartEnabled);
            public const string IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled = nameof(IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled);
        }

        /// <summary>
        /// Job import keys: a finished-only filter, a file size limit in megabytes, a retry count
        /// and a retry delay in milliseconds, plus the backup switch, backup path and retention in
        /// days.
        /// </summary>
        public static class JobImport
        {
            public const string IsImportFinishedJobsOnlyEnabled = nameof(IsImportFinishedJobsOnlyEnabled);
            public const string MaximumJobImportFileSizeInMegaBytes = nameof(MaximumJobImportFileSizeInMegaBytes);
            public const string JobImportRetryCount = nameof(JobImportRetryCount);
            public const string JobImportRetryDelayMs = nameof(JobImportRetryDelayMs);
            public const string IsJobBackupEnabled = nameof(IsJobBackupEnabled);
            public const string JobBackupPath = nameof(JobBackupPath);
            public const string JobBackupRetentionTimeInDays = nameof(JobBackupRetentionTimeInDays);
        }
    }
}
