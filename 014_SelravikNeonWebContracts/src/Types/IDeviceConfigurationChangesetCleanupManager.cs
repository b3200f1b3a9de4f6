/*
 * Cleanup job contract; Hangfire's lock allows one run at a time and waits up to 3600 seconds.
 */
using Hangfire;
using System.Threading.Tasks;

namespace Selravik.Neon.Web.Contracts.Types
{
    public interface IDeviceConfigurationChangesetCleanupManager
    {
        [DisableConcurrentExecution(3600)]
        Task DoCleanupAsync();
    }
}
