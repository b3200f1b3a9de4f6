using System.Globalization;
using Microsoft.EntityFrameworkCore;

namespace Selravik.Core.EntityFrameworkCore;

/// <summary>
/// Builds SQL fragments that cannot be passed as parameters (table names, key lists).
/// </summary>
public static class SqlHelper
{
    /// <summary>
    /// "[schema].[table]" of the mapped entity type, or "[table]" when the model sets no schema.
    /// </summary>
    public static string Sanitize(DbContext dbContext, Type entityType)
    {
        var type = dbContext.Model.FindEntityType(entityType) ?? throw new InvalidOperationException($"{entityType} is not part of the model");
        var table = Quote(type.GetTableName()!);
        var schema = type.GetSchema();
        return schema is null ? table : $"{Quote(schema)}.{table}";
    }

    /// <summary>
    /// Key list for an IN clause, e.g. "(1,2,3)"; non-numeric keys become string literals, an empty list gives "(NULL)".
    /// </summary>
    public static string Sanitize<TKey>(DbContext dbContext, TKey[] keys)
    {
        if (keys.Length == 0)
        {
            return "(NULL)";
        }

        return "(" + string.Join(",", keys.Select(key => key switch
        {
            int or long or short or byte or decimal => Convert.ToString(key, CultureInfo.InvariantCulture),
            _ => "N'" + Convert.ToString(key, CultureInfo.InvariantCulture)!.Replace("'", "''") + "'"
        })) + ")";
    }

    private static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";
}
