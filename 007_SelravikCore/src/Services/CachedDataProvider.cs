/*
 * Caches the result of an asynchronous data load that needs a freshly scoped service. Initialize
 * stores the loader and wraps GetDataAsync in a Lazy, so the first GetCachedDataAsync starts the
 * load and every later call awaits that same task. GetDataAsync on its own runs the loader
 * uncached each time.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Selravik.Core.Extensions;

namespace Selravik.Core.Services;

public sealed class CachedDataProvider<TData, TService> 
    : ICachedDataProvider<TData, TService> where TData : class
{
    private readonly IServiceProvider _serviceProvider;

    public CachedDataProvider(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    private Lazy<Task<TData>>? _cachedData;
    private Func<TService, Task<TData>>? _dataProviderFunc;

    public void Initialize(Func<TService, Task<TData>> dataFunc)
    {
        this._dataProviderFunc = dataFunc;
        this._cachedData = new Lazy<Task<TData>>(GetDataAsync);
    }

    public async Task<TData> GetDataAsync()
    {

        // The scope lives until the awaited task completes, so the resolved service stays valid
        // while the loader runs. TService is resolved even before the missing-Initialize check
        // throws.
        using var scope = this._serviceProvider.CreateScope();

        TService service = scope.ServiceProvider.GetRequiredService<TService>();
        Task<TData>? dataTask = this._dataProviderFunc?.Invoke(service);
        if (dataTask == null) throw new InvalidOperationException("Call Initialize first.");
        return await dataTask;
    }

    public async Task<TData> GetCachedDataAsync() => await (this._cachedData ?? throw new InvalidOperationException("Call Initialize first."));
}
