/*
 * Contract for a data provider that is initialized with a loader taking TService, and that exposes
 * both fresh and cached reads of the data.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public interface ICachedDataProvider<TData, out TService>
    where TData : class
{
    void Initialize(Func<TService, Task<TData>> dataFunc);
    Task<TData> GetDataAsync();
    Task<TData> GetCachedDataAsync();
}
