/*
 * Exposes the client's application-scoped settings as typed, read-only properties that all read
 * through the overridden indexer. That indexer first takes the value ApplicationSettingsBase
 * supplies, then lets a non-empty appSettings entry with the same key replace it. The entry is
 * converted from an invariant-culture string with the converter of the property's declared type.
 * For example, an entry "JobImportRetryCount" = "5" makes JobImportRetryCount return 5, and "true"
 * makes a bool? property return true. An entry with an empty value counts as absent, so the
 * property keeps its default.
 */
using System.ComponentModel;
using System.Configuration;

namespace Selravik.Neon.Client.Properties
{
	/// <summary>
	/// Client settings, one per key of Core.Settings.SettingsKey. A setting left empty is null, so the
	/// server value applies.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// One shared instance, marked by Synchronized for thread-safe access, since several parts
		/// of the client may read settings at once.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		[ApplicationScopedSetting]
		public string ServerUrl => (string)this[nameof(ServerUrl)];

		[ApplicationScopedSetting]
		public string Culture => (string)this[nameof(Culture)];

		[ApplicationScopedSetting]
		public string ApiKey => (string)this[nameof(ApiKey)];

		[ApplicationScopedSetting]
		public int? BackendConnectRetries => (int?)this[nameof(BackendConnectRetries)];

		/// <summary>
		/// The environment variable is not expanded here: the getter returns the text exactly as
		/// stored, with the %LOCALAPPDATA% token still in it.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue(@"%LOCALAPPDATA%\Selravik\Argon Device")]
		public string UserConfigPath => (string)this[nameof(UserConfigPath)];

		[ApplicationScopedSetting]
		public bool? IsResultWindowDisplayDurationEnabled => (bool?)this[nameof(IsResultWindowDisplayDurationEnabled)];

		[ApplicationScopedSetting]
		public int? ResultWindowDisplayDuration => (int?)this[nameof(ResultWindowDisplayDuration)];

		[ApplicationScopedSetting]
		public bool? IsAudioPlaybackEnabled => (bool?)this[nameof(IsAudioPlaybackEnabled)];

		[ApplicationScopedSetting]
		public bool? PlaySoundsOnConnectedDevice => (bool?)this[nameof(PlaySoundsOnConnectedDevice)];

		[ApplicationScopedSetting]
		public bool? IsStartCopyingSoundEnabled => (bool?)this[nameof(IsStartCopyingSoundEnabled)];

		[ApplicationScopedSetting]
		public int? PlayStartCopyingSoundWhenMoreThanXJobsToImport => (int?)this[nameof(PlayStartCopyingSoundWhenMoreThanXJobsToImport)];

		[ApplicationScopedSetting]
		public bool? IsMobileFirmwareAutoUpdateAfterConnectEnabled => (bool?)this[nameof(IsMobileFirmwareAutoUpdateAfterConnectEnabled)];

		[ApplicationScopedSetting]
		public bool? IsMobileFirmwareAutoUpdateAfterStartEnabled => (bool?)this[nameof(IsMobileFirmwareAutoUpdateAfterStartEnabled)];

		[ApplicationScopedSetting]
		public bool? IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled => (bool?)this[nameof(IsMobileFirmwareAutoUpdateAfterUpdateNowEnabled)];

		[ApplicationScopedSetting]
		public bool? IsStationaryFirmwareAutoUpdateAfterConnectEnabled => (bool?)this[nameof(IsStationaryFirmwareAutoUpdateAfterConnectEnabled)];

		[ApplicationScopedSetting]
		public bool? IsStationaryFirmwareAutoUpdateAfterStartEnabled => (bool?)this[nameof(IsStationaryFirmwareAutoUpdateAfterStartEnabled)];

		[ApplicationScopedSetting]
		public bool? IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled => (bool?)this[nameof(IsStationaryFirmwareAutoUpdateAfterUpdateNowEnabled)];

		[ApplicationScopedSetting]
		public bool? IsImportFinishedJobsOnlyEnabled => (bool?)this[nameof(IsImportFinishedJobsOnlyEnabled)];

		[ApplicationScopedSetting]
		public int? MaximumJobImportFileSizeInMegaBytes => (int?)this[nameof(MaximumJobImportFileSizeInMegaBytes)];

		[ApplicationScopedSetting]
		public int? JobImportRetryCount => (int?)this[nameof(JobImportRetryCount)];

		[ApplicationScopedSetting]
		public int? JobImportRetryDelayMs => (int?)this[nameof(JobImportRetryDelayMs)];

		[ApplicationScopedSetting]
		public bool? IsJobBackupEnabled => (bool?)this[nameof(IsJobBackupEnabled)];

		[ApplicationScopedSetting]
		public string JobBackupPath => (string)this[nameof(JobBackupPath)];

		[ApplicationScopedSetting]
		public int? JobBackupRetentionTimeInDays => (int?)this[nameof(JobBackupRetentionTimeInDays)];

		/// <summary>
		/// The configuration tool saves into &lt;appSettings&gt; of this exe.config; a value there wins
		/// over the default, so what the tool saves reaches the client.
		/// </summary>
		public override object this[string propertyName]
		{
			get
			{
				// Reading the base value first means an unknown property name throws from the base
				// indexer before Properties[propertyName] is looked up.
				var value = base[propertyName];
				var appSetting = ConfigurationManager.AppSettings[propertyName];
				// The conversion uses the invariant culture, so a value of "1000" or "false" reads
				// the same on every system locale.
				return string.IsNullOrEmpty(appSetting)
					? value
					: TypeDescriptor.GetConverter(Properties[propertyName].PropertyType).ConvertFromInvariantString(appSetting);
			}
			// Writes go only to the base store, so as long as appSettings holds a non-empty value
			// for the key, a later get still returns that value.
			set => base[propertyName] = value;
		}
	}
}
