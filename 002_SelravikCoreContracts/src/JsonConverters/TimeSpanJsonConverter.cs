/*
 * Reads and writes TimeSpan in the invariant constant format, e.g. 1 day, 2 hours and 30 seconds
 * as "1.02:00:30".
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selravik.Core.Contracts.JsonConverters;

/// <summary>
/// TimeSpan as "[-][d.]hh:mm:ss[.fffffff]".
/// </summary>
public class TimeSpanJsonConverter : JsonConverter<TimeSpan>
{
    public override TimeSpan Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null makes the string null and the parse throw.
        return TimeSpan.Parse(reader.GetString()!, CultureInfo.InvariantCulture);
    }

    public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.ToString("c", CultureInfo.InvariantCulture));
    }
}
