using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selravik.Core.Extensions;

// ReSharper disable once CheckNamespace
namespace System.Linq;

public static class EnumerableExtensions
{
    public static bool IsSingle<TSource>([NotNullWhen(true)] this IEnumerable<TSource>? items)
    {
        // Take(2) stops after two items, so long or endless sequences are not fully read. Null
        // gives false.
        return items?.Take(2).Count() == 1;
    }

    public static bool IsNullOrEmpty([NotNullWhen(false)] this string? value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static bool IsNullOrEmpty<TSource>([NotNullWhen(false)] this IEnumerable<TSource>? items)
    {
        // Null counts as empty. Any() stops at the first item.
        return !items.NotNull().Any();
    }

    public static bool HasAny<TSource>([NotNullWhen(true)] this IEnumerable<TSource>? items)
    {
        return !items.IsNullOrEmpty();
    }

    public static string NotNull(this string? s)
    {
        return s ?? string.Empty;
    }
    
    /// <summary>
    /// Only an exactly empty string becomes null. Whitespace is kept.
    /// </summary>
    public static string? NullIfEmpty(this string? s)
    {
        return s == string.Empty ? null : s;
    }
    
    public static string EmptyIfNull(this string? s)
    {
        return s ?? string.Empty;
    }

    public static IEnumerable<TSource> NotNull<TSource>(this IEnumerable<TSource>? items)
    {
        return items ?? Enumerable.Empty<TSource>();
    }

    public static IReadOnlyList<TSource> NotNull<TSource>(this IReadOnlyList<TSource>? items)
    {
        // Returns a new empty List on every null call, not a shared instance.
        return items ?? new List<TSource>();
    }

    public static TSource[] NotNull<TSource>(this TSource[]? items)
    {
        return items ?? Array.Empty<TSource>();
    }

    /// <summary>
    /// Filters nulls before Cast so the result type can drop the nullable annotation.
    /// </summary>
    public static IEnumerable<TSource> WhereNotNull<TSource>(this IEnumerable<TSource?> items)
    {
        return items.Where(x => x != null).Cast<TSource>();
    }

    /// <summary>
    /// Negative indexes and a null array both give false instead of throwing.
    /// </summary>
    public static bool HasIndex<TSource>(this TSource[]? items, int index)
    {
        return items is not null && index >= 0 && index < items.Length;
    }

    public static TSource? GetUniqueOrDefault<TSource>(this IEnumerable<TSource>? items, Predicate<TSource?> predicate)
    {
        return GetUniqueOrDefault(items, predicate, out var _);
    }

    /// <summary>
    /// Returns the item in this collection that satisfies the given <see cref="predicate" />.
    /// If multiple items satisfy the predicate the default value of <see cref="TSource"/> is returned.
    /// If no item satisfies the predicate or this collection is null or empty, <code>default(TSource)</code> is returned.
    /// </summary>
    /// <param name="items"></param>
    /// <param name="predicate"></param>
    /// <param name="isNotUnique">set to true if multiple items satisfy the predicate</param>
    /// <returns></returns>
    public static TSource? GetUniqueOrDefault<TSource>(
        this IEnumerable<TSource>? items,
        Predicate<TSource?> predicate,
        out bool isNotUnique)
    {
        TSource? foundItem = default;
        var found = false;
        isNotUnique = false;
        // isNotUnique stays false for null or empty input, just as when nothing matches.
        if (items.IsNullOrEmpty())
        {
            return default;
        }

        foreach (var item in items)
        {
            if (predicate(item))
            {
                // A second match ends the scan early and returns default, not the first match
                // found.
                if (found)
                {
                    isNotUnique = true;
                    return default;
                }

                foundItem = item;
                found = true;
            }
        }

        return foundItem;
    }

    public static bool IsUnique<TSource>(this IEnumerable<TSource>? items, Predicate<TSource> predicate)
    {
        return items.NotNull().Where(x => predicate(x)).Take(2).Count() == 1;
    }

    public static bool In<T>(this T obj, params T[] items)
    {
        return items.Contains(obj);
    }

    public static bool NotIn<T>(this T obj, params T[] items)
    {
        return !obj.In(items);
    }

    public static ICollection<TSource> ForEach<TSource>(this ICollection<TSource> items, Action<TSource> action)
    {
        // A null action turns this into a plain pass that returns the items unchanged.
        return ForEach(items, (item, _) => action?.Invoke(item));
    }

    public static ICollection<TSource> ForEach<TSource>(this ICollection<TSource> items, Action<TSource, int> action)
    {
        var i = 0;
        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (var item in items)
        {
            // The index counts from 0 in enumeration order.
            action?.Invoke(item, i++);
        }

        return items;
    }

    /// <summary>
    ///     Enables an action to be performed for each item in
    ///     the given <paramref name="items" /> while chaining this call in LINQ.
    /// </summary>
    /// <remarks>The items returned by this method are the same as the given <paramref name="items" />.</remarks>
    /// <param name="items"></param>
    /// <param name="action"></param>
    /// <typeparam name="TSource"></typeparam>
    /// <returns><see cref="items" /></returns>
    public static IEnumerable<TSource> ForEach<TSource>(this IEnumerable<TSource> items, Action<TSource> action)
    {
        // Lazy: the action runs only when the result is enumerated, and runs again on each
        // re-enumeration.
        return items.Select(x =>
        {
            action?.Invoke(x);
            return x;
        });
    }

    public static void RemoveLast(this IList items)
    {
        if (items.Count > 0)
        {
            items.RemoveAt(items.Count - 1);
        }
    }

    public static T? UniformValueOrDefault<T>(this IEnumerable<T> items)
        where T : struct
    {
        // Empty input or more than one distinct value yields null. For example {2,2,2} gives 2 and
        // {2,3} gives null.
        var result = items.Distinct().ToArray();

        return result.Length == 1 ? result.Single() : null;
    }

    /// <summary>
    /// Returns the second element of the given <paramref name="items"/>.
    /// </summary>
    /// <param name="items">The sequence of elements.</param>
    /// <typeparam name="TSource"></typeparam>
    /// <returns>The second element of the given <paramref name="items"/>.</returns>
    public static TSource Second<TSource>(this IEnumerable<TSource> items)
    {
        // Throws InvalidOperationException when there are fewer than two items.
        return items.Skip(1).First();
    }

    /// <summary>
    /// Calculates whether both sets are equal in comparison
    /// to each other.
    /// 
    /// This is slower than IEnumerable(T).SequenceEqual(IEnumerable(T), IEqualityComparer(T)?) 
    /// if sequences are equal but faster if sequences are not equal.
    /// </summary>
    /// <param name="values1"></param>
    /// <param name="values2"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static bool IsSetEqual<T>(this IEnumerable<T> values1, IEnumerable<T> values2)
    {
        if ((values1 is HashSet<T> col1) && (values2 is HashSet<T> col2)
            && col1.Comparer.Equals(EqualityComparer<T>.Default) && col2.Comparer.Equals(EqualityComparer<T>.Default)
            && (col1.Count != col2.Count))
        {
            return false;
        }

        // Duplicates collapse in the sets, and default equality is used.
        var set1 = new HashSet<T>(values1);
        var set2 = new HashSet<T>(values2);

        return set1.SetEquals(set2); //It uses O(n).
    }
}
