using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

/// <summary>
/// Eight-service form: a single new scope per invocation resolves all eight services, so they see
/// the same scoped instances throughout.
/// Eight-service variant; covariant type parameters allow passing an instance declared over
/// more derived service types.
/// </summary>
public interface IScoped<out TService1, out TService2, out TService3, out TService4, out TService5, out TService6, out TService7,
    out TService8>
{
    void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8> action);

    T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, T> func);

    /// <summary>
    /// Async form for work that returns no value, taking all eight services.
    /// </summary>
    Task InvokeInNewScopeAsync(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, Task> func);

    Task<T> InvokeInNewScopeAsync<T>(
        Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, Task<T>> func);
        
}
