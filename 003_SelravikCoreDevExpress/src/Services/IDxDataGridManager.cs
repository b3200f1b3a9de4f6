using System.Linq.Expressions;
using DevExtreme.AspNet.Data.ResponseModel;
using DevExtreme.AspNet.Mvc;

namespace Selravik.Core.DevExpress.Services;

/// <summary>
/// A generic data grid manager interface based on <see cref="IQueryable{T}"/>.
/// </summary>
public interface IDxDataGridManager
{
    /// <summary>
    /// Loads data based on the <paramref name="loadOptions"/>.
    /// </summary>
    /// <param name="loadOptions">Represents options sent by a widget to a service in CRUD operations</param>
    Task<LoadResult> LoadGridDataAsync(DataSourceLoadOptions loadOptions);
}
