/*
 * Defers creating a task until first use, then gives every awaiter that same task; GetAwaiter lets
 * callers await the instance itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers
{
    public class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<T> valueFactory)
            : base(() => Task.Factory.StartNew(valueFactory))
        {

        }

        public AsyncLazy(Func<Task<T>> taskFactory)
            : base(() => Task.Factory.StartNew(taskFactory).Unwrap())
        {
        }

        public TaskAwaiter<T> GetAwaiter()
        {
            return Value.GetAwaiter();
        }
    }
}
