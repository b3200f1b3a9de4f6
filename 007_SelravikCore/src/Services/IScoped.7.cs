using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Seven-service form: one fresh scope per call supplies all seven services, keeping their scoped
/// instances consistent with each other.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, T> func);

    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task<T>> func);
        
}
