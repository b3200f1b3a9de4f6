using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Two-service form of the InvokeInNewScope contract. It has sync and async callbacks, each with or
/// without a result, and covariant type parameters.
/// </summary>
public interface IScoped<out TService1, out TService2>
{
    void InvokeInNewScope(Action<TService1, TService2> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, T> func);

    Task InvokeInNewScopeAsync(Func<TService1, TService2, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, Task<T>> func);

}
