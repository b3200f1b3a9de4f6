using System.Text.Json;

namespace Selravik.Core.Contracts.Helpers;

public static class ArrayHelper
{
    public static string ArrayToString<T>(T[] array)
    {
        return JsonSerializer.Serialize(array);
    }

    /// <summary>
    /// A null or empty input gives an empty array instead of an error.
    /// </summary>
    public static T[] StringToArray<T>(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return [];
        }

        try
        {
            return JsonSerializer.Deserialize<T[]>(input)!;
        }
        catch (JsonException ex)
        {
            throw new ArgumentException("Invalid string format. Expected format is '[value1,value2,...]'.", ex);
        }
    }
}
