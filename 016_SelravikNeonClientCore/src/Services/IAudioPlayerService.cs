/*
 * Plays an audio stream asynchronously on a numbered device, with the stream's format given as Mp3
 * or Wave.
 */
using System.IO;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Util;

namespace Selravik.Neon.Client.Core.Services
{
    public interface IAudioPlayerService
    {
        Task PlayAsync(int deviceId, Stream stream, AudioPlayerFacadeFileType fileType);
    }
}
