/*
 * Runs an async function under a unique key, logging its exceptions with the given logger, and
 * reports whether the task for a key has been started.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface ITaskRunner
    {
        Task RunWithExceptionLogging(string uniqueKey, Func<Task> func, ILogger logger);

        bool HasTaskBeenStarted(string uniqueKey);
    }
}
