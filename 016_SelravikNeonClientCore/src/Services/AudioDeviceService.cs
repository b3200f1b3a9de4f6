/*
 * Picks an output device index by scanning product names from the audio facade and returning the
 * first index whose name passes a predicate. Both public methods differ only in the predicate, and
 * the facade's null device id comes back when nothing matches.
 */
using System;
using System.Text.RegularExpressions;
using Selravik.Neon.Client.Core.Util;

namespace Selravik.Neon.Client.Core.Services
{
    public class AudioDeviceService : IAudioDeviceService
    {
        private readonly IAudioDeviceFacade _audioDeviceFacade;

        public AudioDeviceService(IAudioDeviceFacade audioDeviceFacade)
        {
            _audioDeviceFacade = audioDeviceFacade;
        }

        public int GetDefaultDeviceNumber()
        {
            var defaultDeviceName = _audioDeviceFacade.GetDefaultAudioEndpointFriendlyName();
            if (defaultDeviceName == null)
            {
                return _audioDeviceFacade.NullDeviceId;
            }

            // Only the first 20 characters of the default endpoint name are used, and each product
            // name is searched for them without regard to case; a 25-character name is cut to its
            // first 20 before matching.
            var deviceFriendlyNameCut = defaultDeviceName.Length > 20 ? defaultDeviceName.Substring(0, 20) : defaultDeviceName;
            var deviceFriendlyNameCutToLower = deviceFriendlyNameCut.ToLower();

            return GetDeviceIdByDeviceProductName(deviceProductName => deviceProductName.ToLower().Contains(deviceFriendlyNameCutToLower));


        }

        public int GetConnectedDeviceNumber()
        {
            // Matches any product name that contains dpm, dvr or ovr, in any case.
            var regex = new Regex("dpm|dvr|ovr", RegexOptions.IgnoreCase);
            return GetDeviceIdByDeviceProductName(deviceProductName => regex.IsMatch(deviceProductName));
        }

        private int GetDeviceIdByDeviceProductName(Func<string, bool> matchesDeviceProductName)
        {
            for (var i = _audioDeviceFacade.FirstDeviceId; i <= _audioDeviceFacade.LastDeviceId; ++i)
            {
                var deviceName = _audioDeviceFacade.GetDeviceProductName(i);
                if (string.IsNullOrEmpty(deviceName)) continue;
                if (matchesDeviceProductName(deviceName)) return i;
            }

            return _audioDeviceFacade.NullDeviceId;
        }
    }
}
