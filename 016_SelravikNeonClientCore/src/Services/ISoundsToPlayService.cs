/*
 * Chooses which sound cues to play at three moments: opening the confirmation dialog, opening the
 * protocol dialog and starting a job import. Each method returns a SoundToPlay array, which fits
 * the IAudioService overload that takes an IEnumerable<SoundToPlay>.
 */
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public enum SoundToPlay
    {
        StartCopying,
        CopyComplete,
        CopyError,
        NoJobsFoundForCopying,
        UnfinishedJobs
    }

    public interface ISoundsToPlayService
    {
        SoundToPlay[] GetSoundsToPlayWhenOpeningConfirmationDialog(SoundsToPlayParameters parameters, bool needsConfirmation, SoundsToPlayContext context);

        SoundToPlay[] GetSoundsToPlayWhenOpeningProtocolDialog(SoundsToPlayParameters parameters, SoundsToPlayContext context);

        SoundToPlay[] GetSoundsToPlayWhenStartingJobImport(bool isJobImportActive, int jobsToImport, JobImportSettingsModelForClient jobImportSettingsModel);
    }
}
