/*
 * Adapts NAudio for the services. It lists WaveOut devices by index, reads the default render
 * endpoint's name and plays one stream at a time. Starting playback first stops and disposes any
 * current player and reader. When the player stops, the facade disposes both and raises its own
 * PlaybackStopped with any exception NAudio reported.
 */
using System;
using System.IO;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Selravik.Neon.Client.Core.Util
{
    public sealed class AudioFacade : IAudioDeviceFacade, IAudioPlayerFacade, IDisposable
    {
        private WaveOut _currentAudioPlayer;
        private WaveStream _currentAudioFileReader;

        public int NullDeviceId => -1;
        public int FirstDeviceId => 0;
        /// <summary>
        /// With no devices this is -1, so a loop from FirstDeviceId to LastDeviceId runs zero
        /// times.
        /// </summary>
        public int LastDeviceId => WaveOut.DeviceCount - 1;

        public event EventHandler<AudoPlayerFacadeStoppedEventArgs> PlaybackStopped;

        public string GetDeviceProductName(int deviceId) => WaveOut.GetCapabilities(deviceId).ProductName;

        public string GetDefaultAudioEndpointFriendlyName()
        {
            using (var deviceEnum = new MMDeviceEnumerator())
            {
                // Asks for the render endpoint in the console role, the default output used for
                // general sound playback.
                using (var device = deviceEnum.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console))
                {
                    return device?.FriendlyName;
                }
            }
        }

        public void BeginPlaySoundOnDevice(int deviceId, Stream stream, AudioPlayerFacadeFileType fileType)
        {
            StopCurrentAudioPlayer();

            _currentAudioFileReader = CreateAudioFileReader(stream, fileType);
            _currentAudioPlayer = new WaveOut()
            {
                DeviceNumber = deviceId
            };
            _currentAudioPlayer.PlaybackStopped += CurrentAudioPlayerPlaybackStopped;
            _currentAudioPlayer.Init(_currentAudioFileReader);
            _currentAudioPlayer.Play();
        }

        private WaveStream CreateAudioFileReader(Stream stream, AudioPlayerFacadeFileType fileType)
        {
            switch (fileType)
            {
                case AudioPlayerFacadeFileType.Mp3:
                    return new Mp3FileReader(stream);
                default:
                    return new WaveFileReader(stream);
            }
        }

        private void StopCurrentAudioPlayer()
        {
            if (_currentAudioPlayer != null)
            {
                // Detaching first keeps the Stop below from raising this facade's PlaybackStopped
                // for a player that is being replaced.
                _currentAudioPlayer.PlaybackStopped -= CurrentAudioPlayerPlaybackStopped;
                if (_currentAudioPlayer.PlaybackState != PlaybackState.Stopped)
                {
                    _currentAudioPlayer.Stop();
                }

                _currentAudioPlayer.Dispose();
                _currentAudioPlayer = null;
            }

            if (_currentAudioFileReader != null)
            {
                _currentAudioFileReader.Dispose();
                _currentAudioFileReader = null;
            }
        }

        private void CurrentAudioPlayerPlaybackStopped(object sender, StoppedEventArgs e)
        {
            // Player and reader are released before the event, so a handler that starts new
            // playback finds no current player to stop.
            StopCurrentAudioPlayer();
            PlaybackStopped?.Invoke(this, new AudoPlayerFacadeStoppedEventArgs(e.Exception));
        }

        public void Dispose()
        {
            StopCurrentAudioPlayer();
        }
    }
}
