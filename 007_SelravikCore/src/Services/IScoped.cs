using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Single-service form of the InvokeInNewScope contract. It has sync and async callbacks, with or
/// without a result, and its type parameter is covariant.
/// </summary>
public interface IScoped<out TService>
{
    void InvokeInNewScope(Action<TService> action);

    T InvokeInNewScope<T>(Func<TService, T> func);

    Task InvokeInNewScopeAsync(Func<TService, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService, Task<T>> func);

}
