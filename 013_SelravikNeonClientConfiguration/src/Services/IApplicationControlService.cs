/*
 * Starts and stops client processes; ApplicationControlService implements it for the controller's
 * save path.
 */
namespace Selravik.Neon.Client.Configuration.Services;

public interface IApplicationControlService
{
    void RunNeonClientWithoutAdministrativePrivileges(string exeName);

    void KillRunningNeonClient(string neonClientDirectory);
}
