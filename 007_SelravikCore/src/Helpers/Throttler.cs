/*
 * Keeps one throttled wrapper per key in a concurrent dictionary and routes each call through it,
 * so repeated calls under the same key are rate-limited to the given time span.
 */
using System;
using System.Collections.Concurrent;
using ThrottleDebounce;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Helpers
{
    public class Throttler : IThrottler
    {
        readonly ConcurrentDictionary<string, object> _throttledFunctions = new ();

        public void InvokeThrottledFunction<T1, TResult>(T1 arg1, Func<T1, TResult> func, string uniqueFunctionKey, TimeSpan throttleTimeSpan)
        {
            // The wrapper is built on first use of a key; later calls reuse it and ignore their
            // own func and span, and a key reused with other type arguments fails the cast and
            // throws.
            var throttledFunction = _throttledFunctions.GetOrAdd(uniqueFunctionKey, _ => GetThrottledFunction(func, throttleTimeSpan)) as RateLimitedFunc<T1, TResult>
                                    ?? throw new InvalidOperationException("Invalid throttled function type");

            throttledFunction.Invoke(arg1);
        }

        RateLimitedFunc<T1, TResult> GetThrottledFunction<T1, TResult>(Func<T1, TResult> func, TimeSpan throttleTimeSpan)
        {
            // With leading and trailing on, the first call runs at once and the last call inside
            // the window runs when it ends.
            return ThrottleDebounce.Throttler.Throttle(func, throttleTimeSpan, leading: true, trailing: true);
        }
    }
}
