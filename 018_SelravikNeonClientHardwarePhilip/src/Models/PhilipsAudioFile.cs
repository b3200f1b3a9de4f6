/*
 * An audio file model that only keeps the path passed to its constructor, unchanged.
 */
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Hardware.Philips.Models
{
    public class PhilipsAudioFile : AudioFile
    {
        public PhilipsAudioFile(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
