/*
 * Converts between objects and JSON with System.Text.Json, using camelCase property names and
 * enums written as camelCase strings. Both directions build identical options on each call, so
 * output from one can be read back by the other.
 */
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Selravik.Core.Helpers
{
    public static class SystemTextJsonHelper
    {
        public static TResult DeserializeJsonFormattedWithCamelCaseAndStringEnums<TResult>(string input)
        {
            // The true argument lets integer enum values be read as well as names.
            JsonSerializerOptions options = new()
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true) }
            };

            return JsonSerializer.Deserialize<TResult>(input, options)!;
        }

        public static string SerializeToJsonFormattedWithCamelCaseAndStringEnums(object input)
        {
            JsonSerializerOptions options = new()
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, true) }
            };

            return JsonSerializer.Serialize(input, options)!;
        }

    }
}
