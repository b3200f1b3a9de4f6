/*
 * Starts the client without elevation, and stops a running instance found by its directory.
 */
namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IApplicationControlService
	{
		void RunNeonClientWithoutAdministrativePrivileges(string exeName);
		void KillRunningNeonClient(string neonClientDirectory);
	}
}
