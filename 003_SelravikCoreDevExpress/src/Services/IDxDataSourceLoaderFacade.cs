using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;

namespace Selravik.Core.DevExpress.Services;

/// <summary>
/// A IDataSourceLoader faccade to circumvent breaking changes on external packages
/// </summary>
public interface IDxDataSourceLoaderFacade
{
    /// <summary>
    /// Every grid load passes through this single method, so a change in the underlying loader only
    /// needs adapting here.
    /// </summary>
    Task<LoadResult> LoadAsync<T>(IQueryable<T> query, DataSourceLoadOptions loadOptions);
}
