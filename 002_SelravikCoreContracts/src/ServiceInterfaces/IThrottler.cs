using System;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    /// <summary>
    /// Throttling is keyed by uniqueFunctionKey, so two call sites using the same key throttle each
    /// other, and func's result is discarded.
    /// </summary>
    public interface IThrottler
    {
        /// <summary>
        /// Only invokes the callback function maximum once per 'throttleTimeSpan'.
        /// </summary>
        void InvokeThrottledFunction<T1, TResult>(T1 arg1, Func<T1, TResult> func, string uniqueFunctionKey, TimeSpan throttleTimeSpan);
    }
}
