/*
 * Contract for retrying asynchronous work. Two overloads hand each attempt an int and read a bool
 * back from it, and a third retries on exceptions, calling a handler.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers;

public interface IRetryHelper
{
    Task<T> RetryAsync<T>(Func<int, Task<(T Result, bool)>> action, TimeSpan delay);
    Task RetryAsync(Func<int, Task<bool>> action, TimeSpan delay);
    Task ExecuteWithRetryOnExceptionAsync(Func<Task> action, Action onExceptionAction, int retryCount = 3, int initialRetryDelayInSeconds = 3);
}
