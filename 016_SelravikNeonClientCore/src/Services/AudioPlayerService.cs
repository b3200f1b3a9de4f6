/*
 * Wraps the facade's start-then-event playback in an awaitable task. PlayAsync subscribes to
 * PlaybackStopped, starts playback and awaits a completion source, and the handler completes it
 * with success or with the reported exception. Only one pending playback is tracked, because the
 * source lives in a single field.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Util;

namespace Selravik.Neon.Client.Core.Services
{
    public class AudioPlayerService : IAudioPlayerService
    {
        private readonly IAudioPlayerFacade _audioPlayerFacade;
        private TaskCompletionSource<bool> _taskCompletionSource;

        public AudioPlayerService(IAudioPlayerFacade audioPlayerFacade)
        {
            _audioPlayerFacade = audioPlayerFacade;
        }

        public async Task PlayAsync(int deviceId, Stream stream, AudioPlayerFacadeFileType fileType)
        {
            _taskCompletionSource = new TaskCompletionSource<bool>();

            _audioPlayerFacade.PlaybackStopped += PlaybackStopped;
            try
            {
                _audioPlayerFacade.BeginPlaySoundOnDevice(deviceId, stream, fileType);
            }
            catch
            {
                // If starting throws, the handler is detached and the source cleared, so a later
                // stop event cannot complete a stale task.
                _audioPlayerFacade.PlaybackStopped -= PlaybackStopped;
                _taskCompletionSource = null;
                throw;
            }

            await _taskCompletionSource.Task;

        }

        private void PlaybackStopped(object sender, AudoPlayerFacadeStoppedEventArgs e)
        {
            // Copied to a local before the field is cleared, so this handler detaches itself and
            // completes only the source of this playback.
            var taskCompletionSource = _taskCompletionSource;
            _taskCompletionSource = null;
            _audioPlayerFacade.PlaybackStopped -= PlaybackStopped;

            if (e.Exception != null)
            {
                taskCompletionSource.SetException(e.Exception);
            }
            else
            {
                taskCompletionSource.SetResult(true);
            }
        }
    }
}
