/*
 * Runs callbacks against services resolved from a fresh dependency-injection scope that is
 * disposed as soon as the callback finishes. ScopedBase does the work on an object array of
 * services resolved in the order of a Type array. The generic Scoped classes cast each array slot
 * back to its type parameter and forward the call. The variants without a result wrap the callback
 * into one that returns null. Services handed to a callback belong to the scope and must not be
 * kept or used after the call returns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Selravik.Core.Services
{
    /// <summary>
    /// In this eleven-service variant, slot i of the resolved array is cast to TService(i+1),
    /// matching the order of the Type array passed along.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {

        }


        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11> action)
        {
            // Forwards to ScopedBase's Action overload; the argument list and the Type array must
            // stay in the same order, or the casts fail with InvalidCastException.
            InvokeInNewScope(x => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10]), new[]{typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11)});
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, T> func)
        {
            // The callback's return value reaches the caller only after the scope has been
            // disposed, so it must not be a scoped service or depend on one.
            return base.InvokeInNewScope(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10]), new[] { typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11) });
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, Task> func)
        {
            // Forwards to the Task-returning base overload, which awaits the callback before
            // disposing the scope asynchronously.
            return InvokeInNewScopeAsync(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10]), new[]{typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11)});
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, Task<T>> func)
        {
            return base.InvokeInNewScopeAsync(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10]), new[] { typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11) });
        }
    }

    /// <summary>
    /// The twelve-service variant has the same layout, with TService12 read from slot 11.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {

        }


        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12> action)
        {
            InvokeInNewScope(x => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10], (TService12)x[11]), new[]{typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11), typeof(TService12)});
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12, T> func)
        {
            return base.InvokeInNewScope(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10], (TService12)x[11]), new[] { typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11), typeof(TService12) });
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12, Task> func)
        {
            return InvokeInNewScopeAsync(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10], (TService12)x[11]), new[]{typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11), typeof(TService12)});
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, TService11, TService12,Task<T>> func)
        {
            // The same order rule applies here: cast indexes 0 to 11 must match the twelve entries
            // of the Type array.
            return base.InvokeInNewScopeAsync(x => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9], (TService11)x[10], (TService12)x[11]), new[] { typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10), typeof(TService11), typeof(TService12) });
        }
    }

    /// <summary>
    /// Owns the scope lifecycle for the Scoped variants: create a scope, resolve the services, run
    /// the callback, then dispose the scope.
    /// </summary>
    internal class ScopedBase
    {
        /// <summary>
        /// This is the provider each call creates its own scope from; no scope is reused across
        /// calls.
        /// </summary>
        private IServiceProvider _serviceProvider;

        public ScopedBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Resolution happens inside try, so the scope is disposed even when a service is missing
        /// or the callback throws.
        /// </summary>
        public async Task<TResult> InvokeInNewScopeAsync<TResult>(Func<object[], Task<TResult>> action, params Type[] serviceTypes)
        {
            var scope = _serviceProvider.CreateAsyncScope();
            try
            {
                // GetRequiredService throws InvalidOperationException for an unregistered type,
                // and ToArray resolves every service, in serviceTypes order, before the callback
                // starts.
                var services = serviceTypes.Select(t =>scope.ServiceProvider.GetRequiredService(t)).ToArray();
                // Awaiting here, rather than returning the task, keeps the scope alive until the
                // callback's task completes.
                return await action(services);

            }
            finally
            {
                // DisposeAsync also disposes services that implement only IAsyncDisposable.
                await scope.DisposeAsync();
            }
        }

        

        /// <summary>
        /// This synchronous counterpart works only when every service in the scope can be disposed
        /// synchronously.
        /// </summary>
        public TResult InvokeInNewScope<TResult>(Func<object[], TResult> action, params Type[] serviceTypes)
        {
            var scope = _serviceProvider.CreateScope();
            try
            {
                var services = serviceTypes.Select(t => scope.ServiceProvider.GetRequiredService(t)).ToArray();
                return action(services);
            }
            finally
            {
                try
                {
                    // Synchronous Dispose throws InvalidOperationException when the scope holds a
                    // service that implements only IAsyncDisposable.
                    scope.Dispose();

                }
                catch (InvalidOperationException e) when (e.Message.Contains("IAsyncDisposable"))
                {
                    // That case becomes a NotSupportedException pointing callers to the
                    // asynchronous variant; other InvalidOperationExceptions pass through.
                    throw new NotSupportedException("use the InvokeInNewScopeAsync instead");
                }
            }
        }

        public Task InvokeInNewScopeAsync(Func<object[], Task> action , params Type[] serviceTypes)
        {
            // Adapts a callback without a result to the generic overload by returning null, which
            // the caller never sees.
            return InvokeInNewScopeAsync<object>(async services =>
            {
                await action(services);
                return null;
            }, serviceTypes);
        }

        public void InvokeInNewScope(Action<object[]> action, params Type[] serviceTypes)
        {
            // The same adaptation is used for the synchronous path, so dispose errors from
            // InvokeInNewScope<object> still surface here.
            InvokeInNewScope<object>(services =>
            {
                action(services);
                return null;
            }, serviceTypes);
        }
    }
}
