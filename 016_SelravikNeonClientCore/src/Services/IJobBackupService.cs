/*
 * Offers three backup operations over one job import settings model: create the backup directory,
 * back up a job file with its metadata, and clean up the directory. Each operation reports
 * Skipped, Success or Error.
 */
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public enum JobBackupResult
    {
        Skipped,
        Success,
        Error,
    }

    public interface IJobBackupService
    {
        JobBackupResult CreateBackupDirectory(JobImportSettingsModelForClient model);

        JobBackupResult CreateJobBackup(string filepath, AudioFileInfoModel fileInfo, JobImportSettingsModelForClient model);

        JobBackupResult CleanupBackupDirectory(JobImportSettingsModelForClient model);
    }
}
