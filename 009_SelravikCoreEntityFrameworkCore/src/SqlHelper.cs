using Microsoft.EntityFrameworkCore;

namespace Selravik.Core.EntityFrameworkCore;

/// <summary>
/// Builds the SQL fragments of raw queries: table names, and the parameter placeholders of key lists.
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
    /// Parameter list for an IN clause, e.g. "({0},{1},{2})": the keys themselves go to the raw-SQL call as its
    /// parameters, in the same order; an empty list gives "(NULL)".
    /// </summary>
    public static string Sanitize<TKey>(DbContext dbContext, TKey[] keys)
    {
        return keys.Length == 0 ? "(NULL)" : "(" + string.Join(",", keys.Select((_, index) => "{" + index + "}")) + ")";
    }

    private static string Quote(string name) => "[" + name.Replace("]", "]]") + "]";
}
