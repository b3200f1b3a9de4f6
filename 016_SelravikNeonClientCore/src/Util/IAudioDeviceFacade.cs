namespace Selravik.Neon.Client.Core.Util
{
    /// <summary>
    /// Abstracts the calls against the NAudio library.
    /// </summary>
    public interface IAudioDeviceFacade
    {
        /// <summary>
        /// The default device ID that refers to the NullAudio (silence) device.
        /// </summary>
        int NullDeviceId { get; }

        /// <summary>
        /// First device on the machine.
        /// </summary>
        int FirstDeviceId { get; }

        /// <summary>
        /// Last device on the machine.
        /// </summary>
        int LastDeviceId { get; }

        /// <summary>
        /// Returns the friendly name of the default audio endpoint to be used
        /// for audio playback. May return <see cref="NAudio.Wave.NullAudioEndpoint.Name" /> if
        /// there is no default.
        /// </summary>
        /// <returns>The friendly name of the device.</returns>
        string GetDefaultAudioEndpointFriendlyName();

        /// <summary>
        /// Returns the <see cref="NAudio.Wave.WaveOutCapabilities.ProductName" />
        /// for the corresponding <paramref name="deviceId" />.
        /// </summary>
        /// <param name="deviceId">The device ID.</param>
        /// <returns>The product name of the device.</returns>
        string GetDeviceProductName(int deviceId);
    }
}
