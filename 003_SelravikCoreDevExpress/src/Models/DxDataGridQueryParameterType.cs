/*
 * Kinds of query parameter a grid patcher can handle; only TimeSpan exists.
 */
namespace Selravik.Core.DevExpress.Models;

public enum DxDataGridQueryParameterType
{
    TimeSpan
}
