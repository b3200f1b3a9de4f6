/*
 * Returns a lookup's values for a key as an array, or an empty array when the key is absent.
 */
namespace System.Linq;

public static class LookupExtensions
{
    public static TV[] GetValuesOrEmptyByKey<TK, TV>(this ILookup<TK, TV> lookup, TK key)
    {
        return lookup.Contains(key) ? lookup[key].ToArray() : Array.Empty<TV>();
    }
}
