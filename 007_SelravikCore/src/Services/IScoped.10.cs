/*
 * Ten-service form of the InvokeInNewScope contract. The callback receives ten services, with
 * synchronous and asynchronous variants, each with or without a result. Every type parameter is
 * covariant (out), so an instance built over derived service types can be assigned to a variable
 * declared over their base types.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7,
    out TService8, out TService9, out TService10>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9,
        TService10> action);

    T InvokeInNewScope<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, T>
            func);

    Task InvokeInNewScopeAsync(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, Task>
            func);

    Task<T> InvokeInNewScopeAsync<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, Task<T>>
            func);

}
