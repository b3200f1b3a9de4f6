/*
 * Extension helpers for dictionaries that diff two dictionaries, look up keys with a fallback to
 * default or an empty array, merge, get or create an entry, and count. The lookup helpers route
 * through GetValueOrDefaultByKey, which returns default for a null key instead of throwing. The
 * array variants then replace a null result with an empty array. The class is declared in
 * System.Collections.Generic, so the helpers are visible wherever that namespace is imported.
 */
using System.Collections.Generic;
using System.Linq;
using Selravik.Core.Extensions;

// ReSharper disable once CheckNamespace
namespace System.Collections.Generic;

public static class DictionaryExtensions
{
    public static IReadOnlyList<DictionaryDifference<TK, TV>> GetDifferences<TK, TV>(this IDictionary<TK, TV> dictionary1, IDictionary<TK, TV> dictionary2)
    {
        var result = new List<DictionaryDifference<TK, TV>>();

        foreach (var item in dictionary1)
        {
            // Check if the second dictionary does not contain the key or if the value is different
            if (!dictionary2.TryGetValue(item.Key, out var otherValue) || !EqualityComparer<TV>.Default.Equals(item.Value, otherValue))
            {
                // When the key is missing from dictionary2, TryGetValue leaves otherValue at
                // default. A key present only in dictionary1 is therefore reported with default as
                // its second value.
                result.Add(new DictionaryDifference<TK, TV>(item.Key, item.Value, otherValue));
            }
        }

        foreach (var item in dictionary2)
        {
            // Check for keys in the second that are not in the first
            if (!dictionary1.ContainsKey(item.Key))
            {
                // Keys present only in dictionary2 get default as the first value. Differing
                // shared keys were already recorded in the first loop, so they are not added
                // twice.
                result.Add(new DictionaryDifference<TK, TV>(item.Key, default, item.Value));
            }
        }

        return result;
    }

    public static bool ContainsAnyKey<TK, TV>(this IDictionary<TK, TV> dictionary, IEnumerable<TK> keys)
    {
        return keys.Any(dictionary.ContainsKey);
    }

    public static Dictionary<TK, TV> Concat<TK, TV>(this Dictionary<TK, TV> dictionary, Dictionary<TK, TV> dictionary2)
    {
        // Copies the first dictionary into a new one, so neither input is modified.
        var result = new Dictionary<TK, TV>(dictionary);
        foreach (var item in dictionary2)
        {
            // Dictionary.Add throws ArgumentException when a key of dictionary2 already exists in
            // dictionary1, so the two dictionaries must not share any keys.
            result.Add(item.Key, item.Value);
        }

        return result;
    }

    public static TV[] GetValueOrEmptyByKey<TK, TV>(this IDictionary<TK, TV[]> dictionary, TK key)
    {
        // A missing key, a null key and a stored null array all come back as an empty array rather
        // than null.
        return dictionary.GetValueOrDefaultByKey(key).NotNull();
    }

    public static TV[] GetValueOrEmptyByKey<TK, TV>(this IReadOnlyDictionary<TK, TV[]> dictionary, TK key)
    {
        return dictionary.GetValueOrDefaultByKey(key).NotNull();
    }
    
    public static TV[] GetValueOrEmptyByKey<TK, TV>(this Dictionary<TK, TV[]> dictionary, TK key)
    {
        return dictionary.GetValueOrDefaultByKey(key).NotNull();
    }
    
    public static TV? GetValueOrDefaultByKey<TK, TV>(this Dictionary<TK, TV> dictionary, TK key)
    {
        // Dictionary implements both IDictionary and IReadOnlyDictionary. The cast picks one
        // overload so the call is not ambiguous.
        return ((IDictionary<TK, TV>)dictionary).GetValueOrDefaultByKey(key);
    }

    public static TV? GetValueOrDefaultByKey<TK, TV>(this IDictionary<TK, TV> dictionary, TK key)
    {
        return key != null && dictionary.TryGetValue(key, out var value) ? value : default;
    }

    public static TV? GetValueOrDefaultByKey<TK, TV>(this IReadOnlyDictionary<TK, TV> dictionary, TK key)
    {
        return key != null && dictionary.TryGetValue(key, out var value) ? value : default;
    }

    public static TV GetOrAdd<TK, TV>(this IDictionary<TK, TV> dictionary, TK key)
        where TV : new()
    {
        // Creates and stores a new TV only when the key is absent. Later calls then return that
        // same instance.
        if (!dictionary.TryGetValue(key, out var result))
        {
            result = new TV();
            dictionary.Add(key, result);
        }

        return result;
    }

    public static void Increment<TK>(this IDictionary<TK, int> dictionary, TK key)
    {
        // A missing key and a stored zero both read as 0 and are set to 1. For example, a count of
        // 3 becomes 4.
        var count = dictionary.GetValueOrDefaultByKey(key);
        if (count == 0)
        {
            dictionary[key] = 1;
            return;
        }

        dictionary[key] = count + 1;
    }
}
