/*
 * Begins sound playback on a device without returning a task and exposes a PlaybackStopped event.
 * Because it is IDisposable, its owner disposes it.
 */
using System;
using System.IO;

namespace Selravik.Neon.Client.Core.Util
{
    public enum AudioPlayerFacadeFileType
    {
        Mp3,
        Wave,
    }

    public interface IAudioPlayerFacade : IDisposable
    {
        event EventHandler<AudoPlayerFacadeStoppedEventArgs> PlaybackStopped;

        void BeginPlaySoundOnDevice(int deviceId, Stream stream, AudioPlayerFacadeFileType fileType);
    }
}
