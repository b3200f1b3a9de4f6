/*
 * Reads a field's filter value from load options, then removes that filter.
 */
using DevExtreme.AspNet.Mvc;

namespace Selravik.Core.DevExpress.Services;

public interface IDxDataGridSourceAnalyzer
{
    Task<T?> GetFilterValueAndRemoveFromLoadOptionsAsync<T>(DataSourceLoadOptions loadOptions, string fieldName);
}
