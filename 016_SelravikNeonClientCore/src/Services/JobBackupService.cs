/*
 * Copies job files into a backup directory and deletes backups that are older than a retention
 * period. Each public operation runs its work through RunIfJobBackupEnabled, which returns Skipped
 * when the settings are null or backup is disabled, Success when the work completes, and Error
 * after the operation's own warning has been logged. The directory comes from the settings'
 * JobBackupPath, with environment variables expanded. Copying, timestamping and deleting go
 * through IFileService, but cleanup lists the directory directly with DirectoryInfo.
 */
using System;
using System.IO;
using System.Linq;

using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Services
{
    public class JobBackupService : IJobBackupService
    {
        private readonly ILogger _logger;
        private readonly IFileService _fileService;

        public JobBackupService(ILogger logger, IFileService fileService)
        {
            _logger = logger;
            _fileService = fileService;
        }

        /// <summary>
        /// The path is computed before the enabled check, but GetBackupDirectory tolerates a null
        /// model, so this line cannot throw for null settings.
        /// </summary>
        public JobBackupResult CreateBackupDirectory(JobImportSettingsModelForClient model)
        {
            var backupDirectory = GetBackupDirectory(model);

            return RunIfJobBackupEnabled(
                action: () => _fileService.CreateDirectory(backupDirectory),
                onError: e => _logger.Warning(e, $"Backup directory '{backupDirectory}' could not have been created."),
                model);
        }

        public JobBackupResult CreateJobBackup(string filepath, AudioFileInfoModel fileInfo, JobImportSettingsModelForClient model)
        {
            return RunIfJobBackupEnabled(
                action: () =>
                {
                    // The unique name returned here is the copy's destination, and the two
                    // timestamp calls below act on that same path.
                    var fileName = Selravik.Core.Helpers.FilenameHelper.GetUniqueFilename(GetBackupDirectory(model), fileInfo.FileName);

                    _fileService.CopyFile(filepath, fileName);
                    // Cleanup compares CreationTimeUtc, so with the creation time set from
                    // fileInfo.CreationDate, retention counts from that date rather than from when
                    // the copy was made.
                    _fileService.FileSetCreationTime(fileName, fileInfo.CreationDate);
                    _fileService.FileSetLastWriteTime(fileName, fileInfo.LastWriteDate);

                    _logger.Info($"A backup has been created for job '{fileInfo.FileName}' (Backup-Path: '{fileName}').");
                },
                onError: e => _logger.Warning(e, $"Backup for job '{fileInfo.FileName}' failed."),
                model);
        }

        public JobBackupResult CleanupBackupDirectory(JobImportSettingsModelForClient model)
        {
            var backupDirectory = GetBackupDirectory(model);

            return RunIfJobBackupEnabled(
                action: () =>
                {
                    // For example, with a retention of 30 days, a file created 31 days ago is
                    // deleted and one created 29 days ago is kept. The comparison is strict, so a
                    // file exactly at the cutoff stays.
                    var deletionDate = DateTime.UtcNow - TimeSpan.FromDays(model.JobBackupRetentionTimeInDays);
                    var backupDirectoryInfo = new DirectoryInfo(backupDirectory);
                    var filesToDelete = backupDirectoryInfo.GetFiles().Where(x => x.CreationTimeUtc < deletionDate).ToArray();

                    foreach (var fileToDelete in filesToDelete)
                    {
                        // Each deletion is caught on its own, so one locked file does not stop the
                        // rest, and the overall result stays Success. A failure to list the
                        // directory, for example when it does not exist, reaches onError instead.
                        try
                        {
                            _fileService.DeleteFile(fileToDelete.FullName);
                            _logger.Info($"Job '{fileToDelete.Name}' has been deleted (Path: '{fileToDelete.FullName}').");
                        }
                        catch (Exception e)
                        {
                            _logger.Warning(e, $"Job '{fileToDelete.Name}' could not have been deleted (Path: '{fileToDelete.FullName}').");
                        }
                        
                    }
                },
                onError: e => _logger.Warning(e, $"Cleanup failed for backup directory '{backupDirectory}'."),
                model);
        }

        private JobBackupResult RunIfJobBackupEnabled(Action action, Action<Exception> onError, JobImportSettingsModelForClient model)
        {
            // A null model makes the left side null, and '?? true' then treats it as disabled.
            if (!model?.IsJobBackupEnabled ?? true)
            {
                return JobBackupResult.Skipped;
            }
            
            try
            {
                action();
                return JobBackupResult.Success;
            }
            catch (Exception e)
            {
                onError(e);
                return JobBackupResult.Error;
            }
        }

        private static string GetBackupDirectory(JobImportSettingsModelForClient model)
        {
            // A null model or a null path becomes an empty string.
            return Environment.ExpandEnvironmentVariables(model?.JobBackupPath ?? "");
        }
    }
}
