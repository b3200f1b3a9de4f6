using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Five-service form: each call gets one new scope, and all five services are resolved from it
/// together.
/// Same contract with five services; covariance lets derived service types stand in for base
/// ones.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, T> func);

    /// <summary>
    /// Async form for work that returns no value.
    /// </summary>
    Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, Task<T>> func);

}
