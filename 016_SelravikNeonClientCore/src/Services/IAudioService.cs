/*
 * Plays one or several SoundToPlay cues asynchronously; both overloads also take the client job
 * import settings model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public interface IAudioService
    {
        Task PlayAsync(IEnumerable<SoundToPlay> soundsToPlay, JobImportSettingsModelForClient jobImportSettingsModel);

        Task PlayAsync(SoundToPlay soundToPlay, JobImportSettingsModelForClient jobImportSettingsModel);
    }
}
