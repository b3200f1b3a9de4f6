/*
 * Rewrites one field's query parameter inside grid load options, either through a caller-supplied
 * function over the operation and value or through a predefined parameter type.
 */
using DevExtreme.AspNet.Mvc;
using Selravik.Core.DevExpress.Models;

namespace Selravik.Core.DevExpress.Services;

public interface IDxDataGridDataSourcePatcher
{
    Task PatchQueryParameterAsync(DataSourceLoadOptions loadOptions, string fieldName,
        Func<ValueBuilderParameter, ValueBuilderParameter> valueBuilder);

    Task PatchQueryParameterAsync(DataSourceLoadOptions loadOptions, string fieldName,
        DxDataGridQueryParameterType parameterType);
}
