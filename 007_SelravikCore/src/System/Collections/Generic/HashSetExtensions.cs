/*
 * Adds each item to the set in turn. An item already present is left as it is, because HashSet.Add
 * ignores duplicates.
 */
namespace System.Collections.Generic;

public static class HashSetExtensions
{
    public static void AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            hashSet.Add(item);
        }
    }
}
