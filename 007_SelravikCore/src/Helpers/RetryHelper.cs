using System;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers
{
    /// <summary>
    /// RetryAsync calls action with the attempt number (0, 1, …) until it reports success, waiting delay in between.
    /// </summary>
    public class RetryHelper : IRetryHelper
    {
        public async Task<T> RetryAsync<T>(Func<int, Task<(T Result, bool)>> action, TimeSpan delay)
        {
            for (int attempt = 0; ; attempt++)
            {
                var (result, succeeded) = await action(attempt);
                if (succeeded)
                {
                    return result;
                }
                await Task.Delay(delay);
            }
        }

        public async Task RetryAsync(Func<int, Task<bool>> action, TimeSpan delay)
        {
            await RetryAsync<bool>(async attempt => (true, await action(attempt)), delay);
        }

        /// <summary>
        /// After each failure onExceptionAction runs and the delay doubles; the last failure is rethrown.
        /// </summary>
        public async Task ExecuteWithRetryOnExceptionAsync(Func<Task> action, Action onExceptionAction, int retryCount = 3, int initialRetryDelayInSeconds = 3)
        {
            var delay = TimeSpan.FromSeconds(initialRetryDelayInSeconds);
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    await action();
                    return;
                }
                catch (Exception) when (attempt < retryCount)
                {
                    onExceptionAction();
                }
                await Task.Delay(delay);
                delay = TimeSpan.FromTicks(delay.Ticks * 2);
            }
        }
    }
}
