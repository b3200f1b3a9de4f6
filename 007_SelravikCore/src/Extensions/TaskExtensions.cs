using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Allows up to retryCount + 1 attempts. The first failure is passed in as retries 1, so with
    /// retryCount 2 the third failure is rethrown.
    /// </summary>
    public static async Task Retry(this Func<Task> action, int retryCount, Func<Task>? delay = null)
    {
        await RetryUntil(action, (ex, retries) => retries <= retryCount, delay);
    }

    /// <summary>
    /// Same counting as the non-generic overload: retryCount 0 means a single attempt with no
    /// retry.
    /// </summary>
    public static async Task<T> Retry<T>(this Func<Task<T>> action, int retryCount, Func<Task>? delay = null)
    {
        return await RetryUntil(action, (ex, retries) => retries <= retryCount, delay);
    }

    public static async Task RetryUntil(this Func<Task> action, Func<Exception, int, bool> shouldRetry, Func<Task>? delay = null)
    {
        // Wraps the void action so it can reuse the generic loop. The dummy int result is thrown
        // away.
        await RetryUntil(action.ConvertTask<int>(), shouldRetry, delay);
    }

    /// <summary>
    ///     This method retries an asynchronous action until it succeeds or <see cref="shouldRetry" /> returns <see langword="false" />.
    ///     The <see cref="shouldRetry" /> delegate receives the exception that caused the action to fail and the number of retries so far.
    ///     If the action throws an OperationCanceledException the exception is rethrown without retry.
    /// </summary>
    /// <typeparam name="T">The return type of the asynchronous action.</typeparam>
    /// <param name="action">The asynchronous action to retry.</param>
    /// <param name="shouldRetry">A delegate that determines whether a retry should be attempted.</param>
    /// <param name="delay">An optional delay before each retry. Useful for backing off or avoiding hammering a service.</param>
    /// <returns>A task representing the result of the last attempt to execute the action.</returns>
    public static async Task<T> RetryUntil<T>(this Func<Task<T>> action, Func<Exception, int, bool> shouldRetry, Func<Task>? delay = null)
    {
        // retries is the number of failed attempts so far, starting at 1 for the first failure.
        // The loop ends only by returning a result or by rethrowing.
        for (var retries = 1;; retries++)
        {
            try
            {
                return await action();
            }
            catch (OperationCanceledException)
            {
                // cancellation is explicit - it doesn't make sense to retry
                throw;
            }
            catch (Exception ex)
            {
                // The rethrow keeps the original exception and stack trace, so callers see the
                // last failure unchanged.
                if (!shouldRetry(ex, retries))
                {
                    throw;
                }

                // Delay runs only between attempts, never before the first attempt or after the
                // final rethrow.
                if (delay is not null)
                {
                    await delay();
                }
            }
        }
    }

    /// <summary>
    /// Immediately attempts to returns an awaited result from a <see cref="Task{TResult}" />, timing out on expiration of the supplied delay.
    /// </summary>
    /// <typeparam name="T">The type of the target <see cref="Task{TResult}" />'s return value</typeparam>
    /// <param name="task">The target <see cref="Task{TResult}" /></param>
    /// <param name="timeout">The time to wait before returning a default value</param>
    /// <param name="defaultValue">An optional value to return if the supplied delay has expired</param>
    /// <returns>The awaited value of <see cref="Task{TResult}" />, or the <see cref="defaultValue" /> in the event of a timeout</returns>
    public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout, T defaultValue = default)
    {
        // On timeout the task is not cancelled and keeps running. The Delay timer is not cancelled
        // either when the task finishes first.
        await Task.WhenAny(task, Task.Delay(timeout));

        // A faulted task throws its whole AggregateException here, not the unwrapped inner
        // exception that a plain await would give.
        if (task.Exception is not null)
        {
            throw task.Exception;
        }

        // A cancelled task counts as completed, so awaiting it here throws
        // OperationCanceledException rather than returning defaultValue.
        return task.IsCompleted ? await task : defaultValue;
    }

    /// <summary>
    /// Immediately attempts to wait for the completion of a <see cref="Task{TResult}" />, timing out on expiration of the supplied delay.
    /// </summary>
    /// <param name="task">The target <see cref="Task{TResult}" /></param>
    /// <param name="timeout">The time to wait before returning a default value</param>
    public static async Task WithTimeout(this Task task, TimeSpan timeout)
    {
        // On timeout this returns normally, and a later failure of the task is not observed by
        // this call.
        await Task.WhenAny(task, Task.Delay(timeout));

        if (task.Exception is not null)
        {
            throw task.Exception;
        }
    }

    /// <summary>
    /// Indicates that the task is intended to run independently of others,
    /// meaning that exceptions won't be thrown if it fails.
    /// </summary>
    public static void Ignore(this Task task)
    {
        //intentionally left blank
    }

    public static void IgnoreWithErrorHandling(this Task task, ILogger logger)
    {
        // The logging wrapper itself is discarded, so the caller never waits. Failures, including
        // cancellation, show up only as a log entry.
        LogErrors(task, logger).Ignore();
    }

    /// <summary>
    /// Logs any error encountered by the given task
    /// </summary>
    private static async Task LogErrors(Task task, ILogger logger)
    {
        try
        {
            await task;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "task failed with error");
        }
    }

    /// <summary>
    /// Lets a Lazy&lt;Task&lt;T&gt;&gt; be awaited directly. The first await creates the task and
    /// later awaits share it.
    /// </summary>
    public static TaskAwaiter<T> GetAwaiter<T>(this Lazy<Task<T>> asyncTask)
    {
        return asyncTask.Value.GetAwaiter();
    }

    public static TaskAwaiter GetAwaiter(this Lazy<Task> asyncTask)
    {
        return asyncTask.Value.GetAwaiter();
    }

    public static async Task<T[]> WhenAllWithExceptionHandling<T>(this IEnumerable<Task<T>> tasks)
    {
        // Rethrowing the aggregate keeps every failure, while a plain await would surface only the
        // first inner exception.
        var aggregatedTasks = Task.WhenAll(tasks);
        try
        {
            return await aggregatedTasks;
        }
        catch (Exception)
        {
            if (aggregatedTasks.Exception is not null)
            {
                throw aggregatedTasks.Exception;
            }

            // Reached when no aggregate is set, for example when the tasks were cancelled rather
            // than faulted.
            throw;
        }
    }

    public static async Task WhenAllWithExceptionHandling(this IEnumerable<Task> tasks)
    {
        var aggregatedTasks = Task.WhenAll(tasks);
        try
        {
            await aggregatedTasks;
        }
        catch (Exception)
        {
            if (aggregatedTasks.Exception is not null)
            {
                throw aggregatedTasks.Exception;
            }

            throw;
        }
    }

    /// <summary>
    /// result is the value the wrapper returns once the action completes. Callers here ignore it.
    /// </summary>
    private static Func<Task<T>> ConvertTask<T>(this Func<Task> action, T result = default)
        where T : struct
    {
        return async () =>
        {
            await action();
            return result;
        };
    }
}
