/*
 * Plays notification sounds one at a time. Each sound maps to a resource key, the key is localized
 * into a resource file name, and that resource's bytes are played on the connected device or on
 * the default device, followed by a fixed pause. A single-slot semaphore serializes callers, so
 * sounds from separate calls never overlap, and the pause is taken while the slot is still held. A
 * failure on one sound is logged and swallowed, so a sequence goes on with the next sound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Util;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public sealed class AudioService : IAudioService, IDisposable
    {
        /// <summary>
        /// Pause after each sound, in milliseconds; being internal and settable, it can be set to 0
        /// to skip the wait.
        /// </summary>
        internal int MillisecondsDelayBetweenSoundPlays { get; set; } = 500;
        
        private readonly IAudioDeviceService _audioDeviceService;
        private readonly IAudioPlayerService _audioPlayerService;
        private readonly INeonClientLocalizationService _localizationService;
        private readonly ITaskDelayer _taskDelayer;
        private readonly ILogger _logger;

        /// <summary>
        /// An initial count of 1 makes this a lock that can be held across awaits; PlayAsync
        /// releases it in finally, also after a logged failure.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public AudioService(IAudioDeviceService audioDeviceService, IAudioPlayerService audioPlayerService, INeonClientLocalizationService localizationService, ITaskDelayer taskDelayer, ILogger logger)
        {
            _audioDeviceService = audioDeviceService;
            _audioPlayerService = audioPlayerService;
            _localizationService = localizationService;
            _taskDelayer = taskDelayer;
            _logger = logger;
        }

        public async Task PlayAsync(IEnumerable<SoundToPlay> soundsToPlay, JobImportSettingsModelForClient jobImportSettingsModel)
        {
            // Each sound, including its pause, finishes before the next one starts.
            foreach (var soundToPlay in soundsToPlay)
            {
                await PlayAsync(soundToPlay, jobImportSettingsModel);
            }
        }

        public async Task PlayAsync(SoundToPlay soundToPlay, JobImportSettingsModelForClient jobImportSettingsModel)
        {
            await _semaphore.WaitAsync();
            try
            {
                var fileNameToPlay = GetResourceFileNameForSoundToPlay(soundToPlay);
                var fileTypeToPlay = AudioServiceHelper.GetFileTypeForFileName(fileNameToPlay);

                using (var audioStream = AudioServiceHelper.GetAudioStream(fileNameToPlay))
                {
                    // The device is resolved for each sound, so a device change between sounds
                    // takes effect.
                    var deviceNumber = jobImportSettingsModel.PlaySoundsOnConnectedDevice
                        ? _audioDeviceService.GetConnectedDeviceNumber()
                        : _audioDeviceService.GetDefaultDeviceNumber();
                    _logger.Info("Play audio file " + fileNameToPlay);
                    await _audioPlayerService.PlayAsync(deviceNumber, audioStream, fileTypeToPlay);

                    await DelayAsync();
                }
            }
            catch (Exception ex)
            {
                // Any error, such as an unknown sound kind or a resource that yields no bytes, is
                // logged and not rethrown, so callers never see playback failures.
                _logger.Error(ex, "Audio file could not be played");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task DelayAsync() => await _taskDelayer.DelayAsync(TimeSpan.FromMilliseconds(MillisecondsDelayBetweenSoundPlays));

        private string GetResourceFileNameForSoundToPlay(SoundToPlay soundToPlay)
        {
            var resourceKey = AudioServiceHelper.GetAudioFileResourceKey(soundToPlay);
            return GetLocalizedResourceFileName(resourceKey);
        }

        private string GetLocalizedResourceFileName(string resourceKey)
        {
            return _localizationService.GetLocalizedString(resourceKey);
        }

        public void Dispose()
        {
            _semaphore.Dispose();
        }
    }

    internal class AudioServiceHelper
    {
        internal static Stream GetAudioStream(string fileNameToPlay)
        {
            // The localized name is used as the resource name and the object is cast to a byte
            // array, so the whole file is held in memory.
            return new MemoryStream((byte[])Properties.Resources.ResourceManager.GetObject(fileNameToPlay));
        }

        internal static AudioPlayerFacadeFileType GetFileTypeForFileName(string fileName)
        {
            FileInfo file = new FileInfo(fileName);
            // Only a .mp3 extension, in any case, selects MP3; any other extension, or none, is
            // played as WAVE.
            return file.Extension.ToLower() == ".mp3" ? AudioPlayerFacadeFileType.Mp3 : AudioPlayerFacadeFileType.Wave;
        }

        internal static string GetAudioFileResourceKey(SoundToPlay soundToPlay)
        {
            switch (soundToPlay)
            {
                case SoundToPlay.StartCopying:
                    return "AudioFileStartCopying";
                case SoundToPlay.CopyComplete:
                    return "AudioFileCopyComplete";
                case SoundToPlay.CopyError:
                    return "AudioFileCopyError";
                case SoundToPlay.NoJobsFoundForCopying:
                    return "AudioFileNoJobsFound";
                case SoundToPlay.UnfinishedJobs:
                    return "AudioFileUnfinishedJobs";
                default:
                    // Unknown values throw, and PlayAsync logs that as a playback failure.
                    throw new ArgumentOutOfRangeException(nameof(soundToPlay), $"Not expected sound to play: {soundToPlay}");
            }
        }
    }
}
