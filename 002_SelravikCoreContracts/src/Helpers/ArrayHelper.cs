using System.Text.Json;

namespace Selravik.Core.Contracts.Helpers;

public static class ArrayHelper
{
    public static string ArrayToString<T>(params T[] array)
    {
        return JsonSerializer.Serialize(array);
    }

    /// <summary>
    /// A null or empty input gives an empty array instead of an error, so a stored empty value
    /// round-trips to zero items.
    /// </summary>
    public static T[] StringToArray<T>(this string? input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return [];
        }

        try
        {
            return JsonSerializer.Deserialize<T[]>(input!)!;
        }
        catch (JsonException ex)
        {
            // Only malformed JSON is rewrapped as ArgumentException; the input "null"
            // deserializes without throwing and returns null.
            throw new ArgumentException("Invalid string format. Expected format is '[value1,value2,...]'.", ex);
        }
    }
}
