/*
 * Gathers the flags that the sound rules need from the process state and the import settings into
 * one object.
 */
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public class SoundsToPlayParameters
    {
        public bool HasJobImportErrors { get; set; }

        public bool HasImportedJobs { get; set; }

        /// <summary>
        /// Set from HasIgnoredUnfinishedJobs, so it marks unfinished jobs that the import skipped.
        /// </summary>
        public bool HasUnfinishedJobs { get; set; }

        public bool IsAudioPlaybackEnabled { get; set; }

        public bool IsJobImportActive { get; set; }

        /// <summary>
        /// Reads nested members directly, so a null processState or null settings throws a
        /// NullReferenceException.
        /// </summary>
        public static SoundsToPlayParameters Create(IProcessState processState, JobImportSettingsModelForClient settings)
        {
            return new SoundsToPlayParameters
            {
                HasImportedJobs = processState.JobImport.HasSuccessfullyImportedJobs,
                HasJobImportErrors = processState.JobImport.HasError,
                HasUnfinishedJobs = processState.JobImport.HasIgnoredUnfinishedJobs,
                IsAudioPlaybackEnabled = settings.IsAudioPlaybackEnabled,
                IsJobImportActive = processState.OperationActivations.IsJobImportActive
            };
        }
    }
}
