/*
 * Decides which sounds to play at three points of a job import: when the import starts, when a
 * confirmation dialog opens and when a protocol dialog opens. The two dialog methods share a
 * SoundsToPlayContext so that the result sounds play only once: the confirmation path sets a flag,
 * and the protocol path clears it and plays sounds only if it was not set. Every method returns an
 * array, which is empty when nothing should play.
 */
using System.Collections.Generic;
using System.Linq;

using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public class SoundsToPlayService : ISoundsToPlayService
    {
        public SoundToPlay[] GetSoundsToPlayWhenStartingJobImport(bool isJobImportActive, int jobsToImport, JobImportSettingsModelForClient jobImportSettingsModel)
        {
            // Filters a one-element array, so StartCopying is returned only when every condition
            // holds. The count check is strict: with a threshold of 5, six jobs play the sound and
            // five do not.
            return new SoundToPlay[] { SoundToPlay.StartCopying }.Where(soundToPlay =>
                    isJobImportActive && jobImportSettingsModel != null &&
                    jobImportSettingsModel.IsAudioPlaybackEnabled &&
                    jobImportSettingsModel.IsStartCopyingSoundEnabled &&
                    jobsToImport > jobImportSettingsModel.PlayStartCopyingSoundWhenMoreThanXJobsToImport)
                .ToArray();
        }

        public SoundToPlay[] GetSoundsToPlayWhenOpeningConfirmationDialog(SoundsToPlayParameters parameters,
            bool needsConfirmation, SoundsToPlayContext context)
        {
            if (!needsConfirmation)
            {
                return NoSoundsToPlay();
            }

            // Set only when a dialog is actually needed, so a later protocol dialog will not
            // repeat the sounds.
            context.HasConfirmationDialogBeenDisplayed = true;

            return GetSoundsToPlay(parameters);
        }

        public SoundToPlay[] GetSoundsToPlayWhenOpeningProtocolDialog(SoundsToPlayParameters parameters, SoundsToPlayContext context)
        {
            var confirmationDialogWasDisplayed = context.HasConfirmationDialogBeenDisplayed;

            // Cleared on every call before the decision, so the protocol dialog after the next
            // import plays its sounds again unless another confirmation dialog sets the flag
            // first.
            context.HasConfirmationDialogBeenDisplayed = false;

            if (!confirmationDialogWasDisplayed)
            {
                return GetSoundsToPlay(parameters);
            }

            return NoSoundsToPlay();
        }

        public SoundToPlay[] GetSoundsToPlay(SoundsToPlayParameters parameters)
        {
            if (!parameters.IsAudioPlaybackEnabled || !parameters.IsJobImportActive)
            {
                return NoSoundsToPlay();
            }

            var soundsToPlay = new List<SoundToPlay>();

            // An error replaces all other sounds. Otherwise exactly one of CopyComplete or
            // NoJobsFoundForCopying plays, and UnfinishedJobs may follow. For example, imported
            // plus unfinished jobs yield CopyComplete and then UnfinishedJobs.
            if (parameters.HasJobImportErrors)
            {
                // CopyError contains an explanation that the process ended prematurely.
                soundsToPlay.Add(SoundToPlay.CopyError);
            }
            else
            {
                if (parameters.HasImportedJobs)
                {
                    soundsToPlay.Add(SoundToPlay.CopyComplete);
                }
                else
                {
                    soundsToPlay.Add(SoundToPlay.NoJobsFoundForCopying);
                }

                if (parameters.HasUnfinishedJobs)
                {
                    soundsToPlay.Add(SoundToPlay.UnfinishedJobs);
                }
            }

            return soundsToPlay.ToArray();
        }

        private SoundToPlay[] NoSoundsToPlay()
        {
            return new SoundToPlay[0];
        }
    }

    /// <summary>
    /// Keeps the state that lasts between the confirmation call and the protocol call. The caller
    /// must pass the same instance to both.
    /// </summary>
    public class SoundsToPlayContext
    {
        public bool HasConfirmationDialogBeenDisplayed { get; set; }

        public SoundsToPlayContext()
        {
        }
    }
}
