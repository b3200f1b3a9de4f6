using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Seven-service form: one fresh scope per call supplies all seven services, keeping their scoped
/// instances consistent with each other.
/// Seven-service variant; each type parameter is out, so an instance over derived types fits a
/// variable declared with their bases.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, T> func);

    /// <summary>
    /// Async form for work that returns no value.
    /// </summary>
    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task<T>> func);
        
}
