/*
 * A read-mostly view of a job import run: per-file upload states, unfinished audio files set
 * aside, error and warning counts with matching flags, and progress. Only JobImportValidation is
 * settable; every other member is get-only.
 */
using System.Collections.Generic;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface IJobImportState
    {
        int CurrentlyUploadingIndex { get; }

        int ErrorCount { get; }

        bool HasError { get; }

        int WarningCount { get; }

        bool HasWarning { get; }

        bool HasIgnoredUnfinishedJobs { get; }

        bool HasSuccessfullyImportedJobs { get; }

        List<FileUploadState> Jobs { get; }

        List<AudioFile> IgnoredUnfinishedJobs { get; }

        /// <summary>
        /// Nullable, so progress can be absent rather than reported as zero.
        /// </summary>
        int? PercentUploaded { get; }

        int SuccessfullyImportedJobsCount { get; }

        ValidationResult<bool> JobImportValidation { get; set; }

        bool HasProcessedAnything { get; }
    }
}
