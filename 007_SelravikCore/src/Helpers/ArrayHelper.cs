using System;
using System.Text.Json;

namespace Selravik.Core.Helpers
{
    public static class ArrayHelper
    {
        public static string ArrayToString<T>(T[] array)
        {
            return JsonSerializer.Serialize(array);
        }

        /// <summary>
        /// Null or empty input gives an empty array rather than an error, so a stored empty value
        /// round-trips to zero items.
        /// </summary>
        public static T[] StringToArray<T>(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return Array.Empty<T>();
            }

            try
            {
                return JsonSerializer.Deserialize<T[]>(input)!;
            }
            catch (JsonException e)
            {
                // Only malformed JSON is rewrapped as ArgumentException; the input "null"
                // deserializes without throwing and returns null.
                throw new ArgumentException("Invalid string format. Expected format is '[value1,value2,...]'.", e);
            }
        }
    }
}
