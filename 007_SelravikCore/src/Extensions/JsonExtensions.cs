using Newtonsoft.Json;

namespace Selravik.Core.Extensions
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Serializes this object to JSON format, formatted for easier readability in the log.
        /// </summary>
        public static string ToJson(this object o)
        {
            // A null object becomes an empty string, not the JSON literal "null".
            if (o == null)
                return string.Empty;

            return JsonConvert.SerializeObject(o, Formatting.Indented, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
        }
    }
}
