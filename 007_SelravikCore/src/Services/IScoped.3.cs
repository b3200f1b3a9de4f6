using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Three-service form of the InvokeInNewScope contract. It offers sync and async callbacks, with or
/// without a result, and all three type parameters are covariant.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, T> func);

    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, Task<T>> func);

}
