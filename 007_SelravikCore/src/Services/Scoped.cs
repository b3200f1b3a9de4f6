/*
 * Lets a caller run a delegate against one to ten services, named by their types as generic
 * arguments. Each class wraps the typed delegate in a lambda over an object array and passes the
 * service types, in declaration order, to the matching ScopedBase method. Inside the lambda, array
 * element i is cast back to type parameter number i+1 before the delegate is called. The four
 * methods of each class differ only in what they return: nothing, a value, a Task or a Task of a
 * value. None of the classes holds state of its own; the provider goes only to ScopedBase.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;

namespace Selravik.Core.Services
{
    /// <summary>
    /// Single-service form. One type is passed, and the only element read is x[0], cast to
    /// TService.
    /// </summary>
    internal class Scoped<TService> : ScopedBase, IScoped<TService>
    {
        /// <summary>
        /// The provider goes to ScopedBase unchanged, and this class keeps no copy of it.
        /// </summary>
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        /// <summary>
        /// The lambda has a void body, so it carries no result. If the element is not a TService,
        /// the cast throws InvalidCastException before action runs.
        /// </summary>
        public void InvokeInNewScope(Action<TService> action)
        {
            InvokeInNewScope((x) => action((TService)x[0]), typeof(TService));
        }

        /// <summary>
        /// The lambda returns the value from func, and this method returns whatever the ScopedBase
        /// call yields for it.
        /// </summary>
        public T InvokeInNewScope<T>(Func<TService, T> func)
        {
            return InvokeInNewScope((x) => func((TService)x[0]), typeof(TService));
        }

        /// <summary>
        /// The task is returned without await. Completion or fault therefore comes from the task
        /// that ScopedBase returns, with no extra state machine here.
        /// </summary>
        public Task InvokeInNewScopeAsync(Func<TService, Task> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService)x[0]), typeof(TService));
        }

        /// <summary>
        /// The cast runs inside the lambda, so a bad element shows up wherever ScopedBase invokes
        /// the lambda, not when this method is entered.
        /// </summary>
        public Task<T> InvokeInNewScopeAsync<T>(Func<TService, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService)x[0]), typeof(TService));
        }
    }

    /// <summary>
    /// Two-service form. typeof(TService1) and then typeof(TService2) are passed, and x[0] and x[1]
    /// are cast back in that order. Swapping the typeof arguments while keeping the indices would
    /// cast each element to the other type.
    /// </summary>
    internal class Scoped<TService1, TService2> : ScopedBase, IScoped<TService1, TService2>
    {
        /// <summary>
        /// Only forwards the provider, as in every arity here.
        /// </summary>
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2> action)
        {
            // Example: for Scoped<A, B>, the call passes typeof(A), typeof(B), and the action
            // receives (A)x[0] and (B)x[1].
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1]), typeof(TService1), typeof(TService2));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1]), typeof(TService1), typeof(TService2));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, Task> func)
        {
            // Unawaited like the other async forms, so the caller observes the ScopedBase task
            // directly.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1]), typeof(TService1), typeof(TService2));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1]), typeof(TService1), typeof(TService2));
        }
    }

    /// <summary>
    /// Three-service form. The types go as TService1, TService2, TService3, and elements 0, 1 and 2
    /// are cast back to them: each index is one less than its type parameter's number.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3> : ScopedBase, IScoped<TService1, TService2, TService3>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3> action)
        {
            // If TService3 is a value type, a null x[2] fails the unboxing cast with
            // NullReferenceException. A null for a reference type passes through to the action as
            // null.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2]), typeof(TService1), typeof(TService2), typeof(TService3));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2]), typeof(TService1), typeof(TService2), typeof(TService3));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, Task> func)
        {
            // The Task from func is handed through the lambda as it is; nothing here waits on it.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2]), typeof(TService1), typeof(TService2), typeof(TService3));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2]), typeof(TService1), typeof(TService2), typeof(TService3));
        }
    }

    /// <summary>
    /// Four-service form. The lambda reads x[3] for TService4, so the array must hold at least four
    /// elements, and a shorter one throws IndexOutOfRangeException.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4> : ScopedBase, IScoped<TService1, TService2, TService3, TService4>
    {
        /// <summary>
        /// Same constructor shape as the other arities: forward the provider, keep nothing.
        /// </summary>
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4> action)
        {
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, T> func)
        {
            // func is reached only through the lambda, so its arguments come from the casts at the
            // moment the lambda is invoked, not when this method is entered.
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, Task> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, Task<T>> func)
        {
            // The Task<T> result travels back through the lambda, with all four casts done before
            // func is called.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4));
        }
    }

    /// <summary>
    /// Five-service form. For Scoped&lt;A, B, C, D, E&gt; the delegate gets (A)x[0] through
    /// (E)x[4], matching the five typeof arguments in the same order.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5> action)
        {
            // The casts run left to right, so with a wrong element only the first failing cast
            // throws and the action is not called.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, Task> func)
        {
            // Returned unawaited; the outcome of func's Task reaches the caller only by way of
            // ScopedBase's task.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5));
        }
    }

    /// <summary>
    /// Six-service form. Changing the arity of one of these classes means editing the delegate
    /// type, the cast list and the typeof list together; otherwise the indices fall out of step
    /// with the types.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6> action)
        {
            // TService6 is read from x[5], the last of the six typeof arguments passed.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, Task> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6));
        }

        /// <summary>
        /// Same result path as the single-service Task&lt;T&gt; form, widened to six casts.
        /// </summary>
        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6));
        }
    }

    /// <summary>
    /// Seven-service form. Element 6 maps to TService7, and the list of seven typeof arguments
    /// fixes the order ScopedBase is given.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7> action)
        {
            // A value-type service with a null element throws on its unboxing cast; reference
            // types accept null.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task> func)
        {
            // Unawaited, so an exception thrown by a cast or by func surfaces through the returned
            // task or the ScopedBase call, not from a local await.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7));
        }
    }

    /// <summary>
    /// Eight-service form. x[7] is cast to TService8, and the eight typeof arguments list TService1
    /// to TService8 in order.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8> action)
        {
            // A repeated type parameter, as in Scoped<A, A, …>, simply passes typeof(A) twice; the
            // two elements are cast independently from x[0] and x[1].
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, Task> func)
        {
            // The Task from func flows back through the lambda unchanged.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, Task<T>> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8));
        }
    }

    /// <summary>
    /// Nine-service form. Element indices 0 to 8 line up one-for-one with TService1 to TService9.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9> action)
        {
            // Reading x[8] needs an array of at least nine elements, or the lambda throws
            // IndexOutOfRangeException before the action runs.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, Task> func)
        {
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, Task<T>> func)
        {
            // The value-returning async form, carrying its Task<T> through the lambda like the
            // others.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9));
        }
    }

    /// <summary>
    /// Ten-service form, the widest in this file. x[9] maps to TService10, and ten typeof arguments
    /// are passed.
    /// </summary>
    internal class Scoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10> : ScopedBase, IScoped<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10>
    {
        public Scoped(IServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        public void InvokeInNewScope(Action<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10> action)
        {
            // Example: for Scoped<A, …, J> the action receives (A)x[0] up to (J)x[9], in the same
            // order as the typeof list.
            InvokeInNewScope((x) => action((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10));
        }

        public T InvokeInNewScope<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, T> func)
        {
            return InvokeInNewScope((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10));
        }

        public Task InvokeInNewScopeAsync(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, Task> func)
        {
            // Unawaited, so the caller gets ScopedBase's task directly.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10));
        }

        public Task<T> InvokeInNewScopeAsync<T>(Func<TService1, TService2, TService3, TService4, TService5, TService6, TService7, TService8, TService9, TService10, Task<T>> func)
        {
            // Like each Task<T> form, the result task comes from ScopedBase, with the ten casts
            // from x[0] to x[9] done inside the lambda before func runs.
            return InvokeInNewScopeAsync((x) => func((TService1)x[0], (TService2)x[1], (TService3)x[2], (TService4)x[3], (TService5)x[4], (TService6)x[5], (TService7)x[6], (TService8)x[7], (TService9)x[8], (TService10)x[9]), typeof(TService1), typeof(TService2), typeof(TService3), typeof(TService4), typeof(TService5), typeof(TService6), typeof(TService7), typeof(TService8), typeof(TService9), typeof(TService10));
        }
    }
}
