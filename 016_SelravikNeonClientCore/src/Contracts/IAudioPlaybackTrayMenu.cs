/*
 * Keeps the audio playback menu entry in step with import permission and job import settings, and
 * toggles playback.
 */
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Contracts
{
    public interface IAudioPlaybackTrayMenu
    {
        void UpdateAudioPlaybackMenuItem(ValidationResult<bool> canImportJobs, JobImportSettingsModelForClient jobImportSettings);

        Task UpdateAudioPlaybackMenuItemAsync();

        Task ToggleAudioPlaybackAsync();
    }
}
