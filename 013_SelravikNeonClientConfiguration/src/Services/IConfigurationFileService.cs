/*
 * Config-file operations the controller calls in order: merge and delete the backup, read, then on
 * save write and delete the backup.
 */
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IConfigurationFileService
    {
        public string ConfigurationFileName { get; }

        Models.Configuration ReadConfigurationFile();

        void WriteToFile(Models.Configuration configuration);

        void DeleteBackup();

        void CopyBackupConfigurationFileValuesToConfigurationFile();

        bool BackupFileExists();
    }
}
