using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Six-service form: the six services share a single new scope, so scoped dependencies are common
/// to them for that call.
/// Six-service variant of the same contract; all type parameters are covariant, so derived
/// types substitute for base ones.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, T> func);

    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, Task> func);

    /// <summary>
    /// Async form for work that yields a value of type T.
    /// </summary>
    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, Task<T>> func);
        
}
