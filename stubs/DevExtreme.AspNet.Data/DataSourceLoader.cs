// Stand-in for DevExtreme.AspNet.Data.DataSourceLoader (not served here): applies the grid's filter, sort, paging,
// grouping, projection and summaries to an IQueryable. Filter, sort, paging and total summaries run in the query
// (translated by the provider); grouping and projection run over the rows that are read.
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using DevExtreme.AspNet.Data.ResponseModel;

namespace DevExtreme.AspNet.Data
{
    public static class DataSourceLoader
    {
        /// <summary>
        /// Runs the whole load synchronously, wraps the result in a finished task and takes no
        /// CancellationToken; DevExtreme's LoadAsync accepts a token and runs the queries
        /// asynchronously.
        /// </summary>
        public static Task<LoadResult> LoadAsync<T>(IQueryable<T> source, DataSourceLoadOptionsBase options) =>
            Task.FromResult(Load(source, options));

        public static LoadResult Load<T>(IQueryable<T> source, DataSourceLoadOptionsBase options)
        {
            var query = source;
            if (options.Filter is { Count: > 0 } filter)
            {
                var p = Expression.Parameter(typeof(T), "x");
                query = query.Where(Expression.Lambda<Func<T, bool>>(BuildFilter(p, filter), p));
            }

            var result = new LoadResult();
            if (options.RequireTotalCount || options.IsCountQuery)
                result.totalCount = query.Count();
            if (options.IsCountQuery)
                return result;
            if (options.TotalSummary is { Length: > 0 } totalSummary)
                result.summary = Summarize(query, totalSummary);

            var groups = options.Group ?? [];
            query = Sort(query, groups.Concat(options.Sort ?? []));
            if (groups.Length == 0)
            {
                var page = Page(query, options).ToList();
                result.data = options.Select is { Length: > 0 } select ? Project(page, select) : page;
                return result;
            }

            var grouped = GroupItems(query.ToList(), groups, 0, options.GroupSummary);
            if (options.RequireGroupCount)
                result.groupCount = grouped.Count;
            result.data = Page(grouped.AsQueryable(), options).ToList();
            return result;
        }

        private static IQueryable<TItem> Page<TItem>(IQueryable<TItem> query, DataSourceLoadOptionsBase options)
        {
            if (options.Skip > 0)
                query = query.Skip(options.Skip);
            return options.Take > 0 ? query.Take(options.Take) : query;
        }

        private static List<Group> GroupItems<T>(List<T> items, GroupingInfo[] groups, int level, SummaryInfo[]? groupSummary)
        {
            var getter = Getter<T>(groups[level].Selector);
            var isLast = level == groups.Length - 1;
            return items.GroupBy(getter).Select(g => new Group
            {
                key = g.Key,
                count = g.Count(),
                items = !isLast ? GroupItems(g.ToList(), groups, level + 1, groupSummary)
                    : groups[level].IsExpanded == false ? null : g.ToList(),
                summary = groupSummary is { Length: > 0 } ? Summarize(g.AsQueryable(), groupSummary) : null
            }).ToList();
        }

        private static List<Dictionary<string, object?>> Project<T>(List<T> rows, string[] select)
        {
            var getters = select.Select(s => (s, Getter<T>(s))).ToArray();
            return rows.Select(r => getters.ToDictionary(g => g.s, g => g.Item2(r))).ToList();
        }

        private static object?[] Summarize<T>(IQueryable<T> query, SummaryInfo[] summaries) =>
            summaries.Select(s =>
            {
                var type = s.SummaryType.ToLowerInvariant();
                if (type == "count")
                    return query.Count();
                var p = Expression.Parameter(typeof(T), "x");
                var body = Member(p, s.Selector);
                if (type != "sum" && body.Type.IsValueType && Nullable.GetUnderlyingType(body.Type) == null)
                    body = Expression.Convert(body, typeof(Nullable<>).MakeGenericType(body.Type)); // empty set → null
                var method = type switch { "sum" => "Sum", "min" => "Min", "max" => "Max", "avg" => "Average", _ => throw new NotSupportedException(s.SummaryType) };
                Type[] typeArgs = method is "Min" or "Max" ? [typeof(T), body.Type] : [typeof(T)];
                return query.Provider.Execute(Expression.Call(typeof(Queryable), method, typeArgs, query.Expression,
                    Expression.Quote(Expression.Lambda(body, p))));
            }).ToArray();

        private static IQueryable<T> Sort<T>(IQueryable<T> query, IEnumerable<SortingInfo> sorts)
        {
            var first = true;
            foreach (var sort in sorts)
            {
                var p = Expression.Parameter(typeof(T), "x");
                var body = Member(p, sort.Selector);
                var method = (first ? "OrderBy" : "ThenBy") + (sort.Desc ? "Descending" : "");
                query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, [typeof(T), body.Type],
                    query.Expression, Expression.Quote(Expression.Lambda(body, p))));
                first = false;
            }
            return query;
        }

        private static Func<T, object?> Getter<T>(string selector)
        {
            var p = Expression.Parameter(typeof(T), "x");
            return Expression.Lambda<Func<T, object?>>(Expression.Convert(Member(p, selector), typeof(object)), p).Compile();
        }

        private static Expression Member(Expression target, string selector)
        {
            foreach (var name in selector.Split('.'))
            {
                var property = target.Type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                               ?? throw new ArgumentException($"'{target.Type.Name}' has no member '{name}'.");
                target = Expression.Property(target, property);
            }
            return target;
        }

        // Filter forms: [field, op, value], [field, value], ["!", filter], [filter, "and"|"or", filter, ...], [filter, filter].
        private static Expression BuildFilter(ParameterExpression p, IList filter)
        {
            if (filter.Count == 2 && filter[0] is "!" && filter[1] is IList negated)
                return Expression.Not(BuildFilter(p, negated));
            if (filter.Count > 0 && filter[0] is string field)
                return filter.Count == 3 ? Condition(p, field, (string)filter[1]!, filter[2]) : Condition(p, field, "=", filter[1]);

            Expression? result = null;
            var isOr = false;
            foreach (var item in filter)
            {
                if (item is string word)
                {
                    isOr = word.Equals("or", StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                var next = BuildFilter(p, (IList)item!);
                result = result == null ? next : isOr ? Expression.OrElse(result, next) : Expression.AndAlso(result, next);
            }
            return result ?? Expression.Constant(true);
        }

        private static Expression Condition(ParameterExpression p, string field, string op, object? value)
        {
            Expression member = Member(p, field);
            op = op.ToLowerInvariant();
            if (op is "contains" or "notcontains" or "startswith" or "endswith")
            {
                var text = member.Type == typeof(string) ? member : Expression.Call(member, nameof(ToString), Type.EmptyTypes);
                var method = op switch { "startswith" => "StartsWith", "endswith" => "EndsWith", _ => "Contains" };
                var call = Expression.Call(Expression.Call(text, nameof(string.ToLower), Type.EmptyTypes),
                    typeof(string).GetMethod(method, [typeof(string)])!,
                    Expression.Constant((Convert.ToString(value, CultureInfo.InvariantCulture) ?? "").ToLower()));
                var matches = Expression.AndAlso(Expression.NotEqual(text, Expression.Constant(null, text.Type)), call);
                return op == "notcontains" ? Expression.Not(matches) : matches;
            }

            var type = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
            if (value == null && member.Type.IsValueType && member.Type == type)
                member = Expression.Convert(member, typeof(Nullable<>).MakeGenericType(type));
            Expression constant = Expression.Constant(ConvertValue(value, type), member.Type);
            if (type.IsEnum)
            {
                var underlying = member.Type == type ? Enum.GetUnderlyingType(type) : typeof(Nullable<>).MakeGenericType(Enum.GetUnderlyingType(type));
                member = Expression.Convert(member, underlying);
                constant = Expression.Convert(constant, underlying);
            }
            if (type == typeof(string) && op is "<" or ">" or "<=" or ">=")
            {
                member = Expression.Call(typeof(string).GetMethod(nameof(string.Compare), [typeof(string), typeof(string)])!, member, constant);
                constant = Expression.Constant(0);
            }
            return op switch
            {
                "=" => Expression.Equal(member, constant),
                "<>" => Expression.NotEqual(member, constant),
                "<" => Expression.LessThan(member, constant),
                ">" => Expression.GreaterThan(member, constant),
                "<=" => Expression.LessThanOrEqual(member, constant),
                ">=" => Expression.GreaterThanOrEqual(member, constant),
                _ => throw new NotSupportedException($"Filter operation '{op}' is not supported.")
            };
        }

        private static object? ConvertValue(object? value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            var text = Convert.ToString(value, CultureInfo.InvariantCulture)!;
            if (type.IsEnum)
                return value is string ? Enum.Parse(type, text, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(DateTimeOffset))
                return DateTimeOffset.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
