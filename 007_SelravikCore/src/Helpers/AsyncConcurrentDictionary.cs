/*
 * Caches one asynchronous result per key, so concurrent callers for the same key share a single
 * factory call and await the same task.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers;

public class AsyncConcurrentDictionary<TKey, TValue>
{
    private readonly ConcurrentDictionary<TKey, Lazy<Task<TValue>>> _dictionary = new();

    public async Task<TValue> GetOrAddAsync(TKey key, Func<TKey, Task<TValue>> factory) {
        // GetOrAdd may build several Lazy wrappers in a race, but only the stored one's Value is
        // read, so the factory runs once per key; a faulted task stays cached.
        return await _dictionary.GetOrAdd(key, k => new Lazy<Task<TValue>>(() =>  factory(k))).Value;
    }

    public Task<TValue>[] Values => _dictionary.Values.Select(v => v.Value).ToArray();
}
