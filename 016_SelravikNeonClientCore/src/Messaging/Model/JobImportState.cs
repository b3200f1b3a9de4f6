/*
 * Combines the per-file upload states and the job import validation into progress, count and error
 * figures. All of them are recomputed from the Jobs list on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class JobImportState : IJobImportState
{
    public List<FileUploadState> Jobs { get; set; } = new List<FileUploadState>();
    public List<AudioFile> IgnoredUnfinishedJobs { get; set; } = new List<AudioFile>();
    public int CurrentlyUploadingIndex => Jobs.FindIndex(f => f.IsCurrentlyUploading);
    /// <summary>
    /// Gives the share of jobs that are uploading or finished, rounded by Convert.ToInt32, which
    /// rounds .5 to even. For example, 3 of 4 gives 75, and 1 of 8 gives 12.5, which becomes 12.
    /// The value is null when there are no jobs.
    /// </summary>
    public int? PercentUploaded => Jobs.Count == 0 ? (int?)null : Convert.ToInt32((double)Jobs.Count(f => f.IsProcessingOrHasBeenProcessed) / Jobs.Count * 100);
    public int SuccessfullyImportedJobsCount => Jobs.Count(f => f.IsSuccessfullyProcessed);
    /// <summary>
    /// Reports at least 1 when the only error comes from the validation result and no single job
    /// failed.
    /// </summary>
    public int ErrorCount => HasError ? Math.Max(1, Jobs.Count(f => f.HasError)) : 0;
    public bool HasError => Jobs.Any(f => f.HasError) || JobImportValidation is { } && JobImportValidation.ShouldErrorBeShownInUserInterface();
    public int WarningCount => Jobs.Count(f => f.HasWarning);
    public bool HasWarning => Jobs.Any(f => f.HasWarning);
    public bool HasIgnoredUnfinishedJobs => IgnoredUnfinishedJobs.Any();
    public bool HasSuccessfullyImportedJobs => SuccessfullyImportedJobsCount > 0;
    public ValidationResult<bool> JobImportValidation { get; set; }
    public bool HasProcessedAnything => HasError || HasSuccessfullyImportedJobs || HasIgnoredUnfinishedJobs;
}
