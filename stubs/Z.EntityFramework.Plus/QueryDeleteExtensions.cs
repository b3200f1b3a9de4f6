// Stand-in for Z.EntityFramework.Plus: batch delete of the rows a query matches, run in the database through EF Core's ExecuteDelete.
using Microsoft.EntityFrameworkCore;

namespace Z.EntityFramework.Plus;

public static class QueryDeleteExtensions
{
    public static Task<int> DeleteAsync<T>(this IQueryable<T> query, CancellationToken cancellationToken = default) where T : class
        => query.ExecuteDeleteAsync(cancellationToken);
}
