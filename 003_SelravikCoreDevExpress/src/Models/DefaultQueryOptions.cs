namespace Selravik.Core.DevExpress.Models;

/// <summary>
/// A set of default query options for a data grid.
/// </summary>
public class DefaultQueryOptions
{
}
