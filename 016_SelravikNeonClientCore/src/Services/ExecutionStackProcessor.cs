/*
 * Runs queued asynchronous work items on one background loop, taking the most recently added item
 * first because the blocking collection is backed by a stack. StartExecutions creates a new
 * cancellation source and a loop task that first waits for the previous loop, then consumes items
 * until StopExecutions cancels the token. Each item receives that same token. Items added while
 * stopped stay queued for the next start.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Logger;

namespace Selravik.Neon.Client.Core.Services
{
    public class ExecutionStackProcessor : IDisposable, IExecutionStackProcessor
    {
        private bool _isExecuting = false;
        private readonly ILogger _logger;

        /// <summary>
        /// LIFO order: if A, B and C are added while nothing is consuming, the loop takes C, then
        /// B, then A.
        /// </summary>
        private readonly BlockingCollection<Func<CancellationToken, Task>> _executionStack =
            new BlockingCollection<Func<CancellationToken, Task>>(
                new ConcurrentStack<Func<CancellationToken, Task>>());

        private CancellationTokenSource _executionStackCancellationTokenSource;
        private Task _executionTask;
        private readonly object _lock = new object();

        public ExecutionStackProcessor(ILogger logger)
        {
            _logger = logger;
        }
        public void StartExecutions()
        {
            lock (_lock)
            {
                if (_isExecuting)
                {
                    throw new InvalidOperationException("Unable to start again while executing. Call StopExecutions first.");
                }

                _isExecuting = true;
                _executionStackCancellationTokenSource = new CancellationTokenSource();
            }

            // Chaining on the previous task keeps a restarted loop from consuming items while the
            // old loop is still finishing.
            var previousExecutionTask = _executionTask ?? Task.CompletedTask;

            _executionTask = Task.Run(async () =>
            {
                await LogExceptionsAsync(async () =>
                {
                    await previousExecutionTask;
                });

                await LogExceptionsAsync(async () =>
                {
                    // Blocks while the stack is empty and ends with OperationCanceledException
                    // once the token is cancelled, which LogExceptionsAsync treats as a normal
                    // stop.
                    foreach (var execution in _executionStack.GetConsumingEnumerable(_executionStackCancellationTokenSource.Token))
                    {
                        // A failing item is logged and the loop moves on to the next one;
                        // cancellation exceptions pass through and end the loop.
                        try
                        {
                            await execution(_executionStackCancellationTokenSource.Token);
                        }
                        catch (Exception ex) when (!(ex is OperationCanceledException))
                        {
                            _logger.Error(ex, "unknown exception in execution");
                        }
                    }
                });
            });
        }

        public void StopExecutions()
        {
            lock (_lock)
            {
                if (_isExecuting)
                {
                    _isExecuting = false;
                    _executionStackCancellationTokenSource.Cancel();

                    _executionStackCancellationTokenSource.Dispose();
                }
            }
        }

        public void AddExecution(Func<CancellationToken, Task> execution)
        {
            _executionStack.Add(execution);
        }

        public int Count => _executionStack.Count;

        public void Dispose()
        {
            StopExecutions();
            _executionStack.Dispose();
            // Only a completed task is disposed, since Task.Dispose throws for a task that has not
            // finished.
            if (_executionTask != null && _executionTask.IsCompleted)
            {
                _executionTask.Dispose();
            }
            _executionTask = null;
        }

        private async Task LogExceptionsAsync(Func<Task> func)
        {
            try
            {
                await func.Invoke();
            }
            catch (OperationCanceledException)
            {
                // No log exception if cancellation was requested.
            }
            catch (ObjectDisposedException ex)
            {
                // Logged and rethrown, so the loop task ends faulted.
                _logger.Error(ex, $"{nameof(_executionStack)} already disposed");
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "unknown exception in execution task");
                throw;
            }
        }
    }
}
