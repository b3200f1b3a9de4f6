using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Nine-service form: all nine services are resolved from one new scope for each call, and none are
/// shared with the caller's scope.
/// Nine-service variant, the widest arity here; its covariant parameters let an instance over
/// derived service types stand in for base types.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7,
    out TService8, out TService9>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8,
        TService9> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, T> func);

    /// <summary>
    /// Async form for work that returns no value, taking all nine services.
    /// </summary>
    Task InvokeInNewScopeAsync(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9,
            Task> func);

    Task<T> InvokeInNewScopeAsync<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9,
            Task<T>> func);
        
}
