/*
 * Reads and writes the client configuration file, and checks for a backup file, copies its values
 * over or deletes it.
 */
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IConfigurationFileService
	{
		Models.Configuration ReadConfigurationFile();
		void WriteToFile(Models.Configuration configuration);
		void DeleteBackup();
		void CopyBackupConfigurationFileValuesToConfigurationFile();
		bool BackupFileExists();
		string ConfigurationFileName { get; }
	}
}
