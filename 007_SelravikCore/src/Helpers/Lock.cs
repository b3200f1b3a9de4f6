/*
 * Serializes async callers per guard value. Each guard maps to an entry that holds a one-slot
 * SemaphoreSlim and a count of callers using it. LockAsync registers the caller under the
 * dictionary lock, then awaits the semaphore outside that lock. Releasing, or failing to acquire,
 * lowers the count and removes the entry at zero, so the dictionary only holds guards in use.
 * Guards are compared by Equals and GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers
{
    /// <summary>
    /// Async lock per guard value: callers with equal guards run one after the other, others do not wait.
    /// Dispose the returned object to release.
    /// </summary>
    public class Lock : ILock
    {
        public static Lock Instance { get; } = new Lock();

        private readonly Dictionary<object, Entry> _entries = new();

        public Task<IDisposable> LockAsync(object guard)
        {
            return LockAsync(guard, Timeout.InfiniteTimeSpan);
        }

        public async Task<IDisposable> LockAsync(object guard, TimeSpan timeout)
        {
            Entry entry;
            lock (_entries)
            {
                if (!_entries.TryGetValue(guard, out entry))
                {
                    // Created under the dictionary lock, so concurrent callers with equal guards
                    // always share one entry.
                    _entries[guard] = entry = new Entry();
                }
                entry.Users++;
            }

            bool acquired = false;
            try
            {
                acquired = await entry.Semaphore.WaitAsync(timeout).ConfigureAwait(false);
            }
            finally
            {
                // Also runs when the wait throws, so the user count is always given back.
                if (!acquired)
                {
                    Leave(guard, entry);
                }
            }
            if (!acquired)
            {
                throw new TimeoutException($"lock '{guard}' not acquired within {timeout}");
            }
            return new Releaser(() =>
            {
                entry.Semaphore.Release();
                Leave(guard, entry);
            });
        }

        private void Leave(object guard, Entry entry)
        {
            lock (_entries)
            {
                if (--entry.Users == 0)
                {
                    _entries.Remove(guard);
                }
            }
        }

        private sealed class Entry
        {
            public readonly SemaphoreSlim Semaphore = new(1, 1);
            public int Users;
        }

        private sealed class Releaser(Action release) : IDisposable
        {
            private Action? _release = release;

            /// <summary>
            /// Exchange makes Dispose idempotent: a second call finds null and releases nothing.
            /// </summary>
            public void Dispose() => Interlocked.Exchange(ref _release, null)?.Invoke();
        }
    }
}
