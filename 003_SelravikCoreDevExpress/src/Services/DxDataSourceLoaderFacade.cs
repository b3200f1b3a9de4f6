/*
 * Passes a queryable and DevExtreme load options straight to the static
 * DataSourceLoader.LoadAsync, behind an injectable interface.
 */
using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;
using System.Linq;
using System.Threading.Tasks;

namespace Selravik.Core.DevExpress.Services;

public class DxDataSourceLoaderFacade : IDxDataSourceLoaderFacade
{
    public async Task<LoadResult> LoadAsync<T>(IQueryable<T> query, DataSourceLoadOptions loadOptions)
    {
        return await DataSourceLoader.LoadAsync(query, loadOptions);
    }
}
