using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Eleven-service form of the InvokeInNewScope contract. The callback receives eleven services, and
/// each call can be synchronous or asynchronous, with or without a result.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7,
    out TService8, out TService9, out TService10, out TService11>
{
    /// <summary>
    /// Each method takes the eleven services in the declared TService1 to TService11 order. Because
    /// the parameters are covariant, the interface can be consumed through base service types.
    /// </summary>
    void InvokeInNewScope(
        Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10,
            TService11> action);

    T InvokeInNewScope<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11,
            T> func);

    Task InvokeInNewScopeAsync(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11,
            Task> func);

    Task<T> InvokeInNewScopeAsync<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11,
            Task<T>> func);
        
}
