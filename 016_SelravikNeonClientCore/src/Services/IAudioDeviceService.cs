/*
 * Supplies two audio device numbers: one for the connected device and one for the default device.
 */
namespace Selravik.Neon.Client.Core.Services
{
    public interface IAudioDeviceService
    {
        int GetConnectedDeviceNumber();

        int GetDefaultDeviceNumber();
    }
}
