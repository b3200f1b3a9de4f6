using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Four-service form: all four services come from the same fresh scope and share its scoped
/// instances during the call.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, T> func);

    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, Task<T>> func);

}
