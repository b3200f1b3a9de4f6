/*
 * Tests local client services, each against an in-memory double or temporary folders rather than
 * real devices or a server. Sound cues go through AudioService, which resolves localized mp3
 * resources through ResxLocalization and hands them to RecordingPlayer. The job backup service is
 * run through creating backups and cleaning up expired ones. The user settings manager is run
 * through save, load and malformed files. The remaining tests check that the execution stack
 * processor keeps running after an execution throws, and how the API key service handles clear and
 * encrypted keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Util;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Web.Contracts.Models;
using Xunit;

namespace Selravik.Neon.Client.Tests.Core
{
    /// <summary>The client's local jobs: job backup with retention, the user settings file, API key modes, sound cues, the queue of device executions.</summary>
    public class LocalServicesTests
    {
        /// <summary>
        /// Reads the string key from the resource set "&lt;assembly&gt;.Resources.Localization" of
        /// the named assembly in the current culture. The cast through object only succeeds when T
        /// is string.
        /// </summary>
        private class ResxLocalization : INeonClientLocalizationService
        {
            /// <summary>
            /// Starts invariant, so lookups use the neutral resources until SetCulture is called.
            /// </summary>
            private CultureInfo _culture = CultureInfo.InvariantCulture;
            public T GetLocalizedValue<T>(string key, string assemblyName)
                => (T)(object)new ResourceManager(assemblyName + ".Resources.Localization", Assembly.Load(assemblyName)).GetString(key, _culture);
            public void SetCulture(CultureInfo cultureInfo) => _culture = cultureInfo;
        }

        /// <summary>
        /// One object serves as player, device service and delayer. It records each stream's length
        /// and type instead of playing it, and its delays complete at once, so no test waits on
        /// real time.
        /// </summary>
        private class RecordingPlayer : IAudioPlayerService, IAudioDeviceService, ITaskDelayer
        {
            public List<(long Length, AudioPlayerFacadeFileType Type)> Played { get; } = new List<(long, AudioPlayerFacadeFileType)>();
            /// <summary>
            /// Reading Length requires a seekable stream.
            /// </summary>
            public Task PlayAsync(int deviceId, Stream stream, AudioPlayerFacadeFileType fileType) { Played.Add((stream.Length, fileType)); return Task.CompletedTask; }
            public int GetConnectedDeviceNumber() => 1;
            public int GetDefaultDeviceNumber() => -1;
            public Task DelayAsync(TimeSpan timeSpan) => Task.CompletedTask;
            public Task DelayAsync(TimeSpan timeSpan, CancellationToken cancellationToken) => Task.CompletedTask;
        }

        [Fact]
        public async Task Sound_cues_play_the_mp3_resource_of_the_culture()
        {
            var player = new RecordingPlayer();
            var localization = new ResxLocalization();
            var logger = new TestLogger();
            var service = new AudioService(player, player, localization, player, logger);
            var settings = new JobImportSettingsModelForClient();

            // Two cues from an array and one single cue after the culture switch give three
            // recorded plays.
            await service.PlayAsync(new[] { SoundToPlay.CopyComplete, SoundToPlay.NoJobsFoundForCopying }, settings);
            localization.SetCulture(new CultureInfo("de"));
            await service.PlayAsync(SoundToPlay.UnfinishedJobs, settings);

            Assert.Equal(3, player.Played.Count);
            Assert.All(player.Played, p => Assert.Equal(AudioPlayerFacadeFileType.Mp3, p.Type));
            Assert.All(player.Played, p => Assert.True(p.Length > 0));
            // TestLogger formats lines as "level: message exceptionMessage". With no exception,
            // the line ends in a space, which is why the expected text ends in a space.
            Assert.Contains("Info: Play audio file UnfinishedJobs.de.mp3 ", logger.Messages);
        }

        [Fact]
        public void Job_backup_keeps_the_recording_dates_and_cleanup_removes_expired_backups()
        {
            var source = Path.Combine(TestPaths.NewTempDirectory(), "job.dss");
            File.WriteAllText(source, "audio");
            var settings = new JobImportSettingsModelForClient { IsJobBackupEnabled = true, JobBackupPath = TestPaths.NewTempDirectory(), JobBackupRetentionTimeInDays = 30 };
            var service = new JobBackupService(new TestLogger(), new FileService());
            // Both records share a file name. One is 1 day old and the other 31 days old, against
            // a retention of 30 days.
            var recent = new AudioFileInfoModel { FileName = "job.dss", CreationDate = DateTime.Now.AddDays(-1), LastWriteDate = DateTime.Now.AddDays(-1) };
            var expired = new AudioFileInfoModel { FileName = "job.dss", CreationDate = DateTime.Now.AddDays(-31), LastWriteDate = DateTime.Now.AddDays(-31) };

            Assert.Equal(JobBackupResult.Success, service.CreateBackupDirectory(settings));
            Assert.Equal(JobBackupResult.Success, service.CreateJobBackup(source, recent, settings));
            Assert.Equal(JobBackupResult.Success, service.CreateJobBackup(source, expired, settings));
            // Both backups exist side by side even though they share a name, so the backup file
            // names must differ.
            Assert.Equal(2, Directory.GetFiles(settings.JobBackupPath).Length);

            // Cleanup removes the backup that is older than the retention time, leaving one file
            // named job.dss.
            Assert.Equal(JobBackupResult.Success, service.CleanupBackupDirectory(settings));
            Assert.Equal(new[] { "job.dss" }, Array.ConvertAll(Directory.GetFiles(settings.JobBackupPath), Path.GetFileName));
            // The with expression copies the settings with backup disabled; creating a backup then
            // returns Skipped instead of writing.
            Assert.Equal(JobBackupResult.Skipped, service.CreateJobBackup(source, recent, settings with { IsJobBackupEnabled = false }));
        }

        [Fact]
        public void User_settings_are_saved_only_when_changed_and_loaded_back()
        {
            var settings = new TestSettings();
            settings.Values[SettingsKey.UserConfigPath] = Path.Combine(TestPaths.NewTempDirectory(), "user");
            var file = Path.Combine((string)settings.Values[SettingsKey.UserConfigPath], "user.config");
            var manager = new UserSettingsManager(settings, new TestLogger());

            Assert.Equal(SettingsError.None, manager.LoadSettings());
            // Saving without any change writes no file, as the next assertion shows.
            Assert.Equal(SettingsError.None, manager.SaveSettings());
            Assert.False(File.Exists(file));
            manager.Settings.IsAudioPlaybackEnabled = false;
            Assert.Equal(SettingsError.None, manager.SaveSettings());

            var reloaded = new UserSettingsManager(settings, new TestLogger());
            Assert.Equal(SettingsError.None, reloaded.LoadSettings());
            Assert.False(reloaded.Settings.IsAudioPlaybackEnabled);
            // Malformed JSON gives UserSettingsError and resets the setting to its null default
            // rather than keeping the loaded value.
            File.WriteAllText(file, "{ broken");
            Assert.Equal(SettingsError.UserSettingsError, reloaded.LoadSettings());
            Assert.Null(reloaded.Settings.IsAudioPlaybackEnabled);
            // An empty file is treated the same as malformed JSON.
            File.WriteAllText(file, "");
            Assert.Equal(SettingsError.UserSettingsError, reloaded.LoadSettings());
            Assert.Null(reloaded.Settings.IsAudioPlaybackEnabled);
        }

        [Fact]
        public async Task Device_executions_go_on_after_one_fails()
        {
            var processor = new ExecutionStackProcessor(new TestLogger());
            var ran = new TaskCompletionSource<bool>();
            // a stack: the failing execution, added last, runs first
            processor.AddExecution(_ => { ran.SetResult(true); return Task.CompletedTask; });
            // Added last, so it runs first; its exception must not stop the execution added before
            // it.
            processor.AddExecution(_ => throw new InvalidOperationException("device unplugged"));

            processor.StartExecutions();

            // WhenAny with a 5-second delay makes a stalled processor fail the test instead of
            // hanging it.
            Assert.Same(ran.Task, await Task.WhenAny(ran.Task, Task.Delay(5000)));
            processor.Dispose();
        }

        [Fact]
        public void Api_key_is_taken_in_clear_text_or_decrypted_from_its_prefix()
        {
            var service = new ApiKeyEncryptionService(new DeviceScopedEncryptionService());

            // An empty input yields a fixed fallback key rather than an error.
            Assert.Equal("N0_Secret", service.GetApiKeyInClearText(""));
            Assert.Equal("clear-key", service.GetApiKeyInClearText("clear-key"));
            // Assert.Throws requires the exact type Exception, so a subclass thrown for
            // non-prefixed text would fail this check.
            Assert.Throws<Exception>(() => service.Decrypt("clear-key"));
            // The encrypted form carries a prefix, and GetApiKeyInClearText uses that prefix to
            // decide whether to decrypt.
            var encrypted = service.Encrypt("secret-key");
            Assert.StartsWith("Encrypted_", encrypted);
            Assert.Equal("secret-key", service.GetApiKeyInClearText(encrypted));
        }
    }
}
