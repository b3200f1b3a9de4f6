/*
 * Starts fire-and-forget work on the thread pool, logs its start, duration and any exception
 * instead of letting it surface, and tracks running keys in a concurrent set so callers can ask
 * whether a key is in progress.
 */
using ConcurrentCollections;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Selravik.Core.Contracts.ServiceInterfaces;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Helpers
{
    public class TaskRunner : Contracts.ServiceInterfaces.ITaskRunner
    {
        private readonly ConcurrentHashSet<string> _startedTasks = new ConcurrentHashSet<string>();

        public Task RunWithExceptionLogging(string uniqueKey, Func<Task> task, ILogger logger)
        {
            // The key is added before Task.Run so HasTaskBeenStarted is true at once; a key
            // already present stays a single entry.
            _startedTasks.Add(uniqueKey);

            return Task.Run(async () =>
                           {
                               try
                               {
                                   var sw = Stopwatch.StartNew();
                                   logger.LogDebug($"Starting {uniqueKey}");
                                   await task();
                                   logger.LogDebug($"Finished {uniqueKey}, took {sw.ElapsedMilliseconds}ms");
                               }
                               catch (Exception e)
                               {
                                   // The exception is logged and swallowed here, so the returned
                                   // task does not fault from the work's own failure.
                                   logger.LogError(e, $"unexpected error while processing {uniqueKey}: {e.Message}");
                               }
                               finally
                               {
                                   // Removal in finally clears the key after success or failure
                                   // alike.
                                   _startedTasks.TryRemove(uniqueKey);
                               }
                           }
                       );
        }

        public bool HasTaskBeenStarted(string uniqueKey)
        {
            return _startedTasks.Contains(uniqueKey);
        }

    }
}
