/*
 * Workflow sync job; Hangfire blocks overlapping runs, waiting at most 3600 seconds for the lock.
 */
using Hangfire;
using System.Threading.Tasks;

namespace Selravik.Neon.Web.Contracts.Types
{
    public interface IWinscribeWorkflowSyncManager
    {
        [DisableConcurrentExecution(3600)]
        Task DoSynchronizationAsync();
    }
}
