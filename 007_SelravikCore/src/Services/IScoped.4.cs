using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Four-service form: all four services come from the same fresh scope and share its scoped
/// instances during the call.
/// Covariant (out) so an IScoped over derived service types can be used where one over their
/// base types is expected.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, T> func);

    /// <summary>
    /// Returns a Task so the caller can await work that runs with the four services.
    /// </summary>
    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, Task<T>> func);

}
