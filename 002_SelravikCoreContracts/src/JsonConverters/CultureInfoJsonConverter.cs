/*
 * Reads and writes a culture by its name; a JSON null is read as the empty name, which yields the
 * invariant culture, and unknown names throw.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selravik.Core.Contracts.JsonConverters;

/// <summary>
/// A culture as its name, e.g. "de-DE".
/// </summary>
public class CultureInfoJsonConverter : JsonConverter<CultureInfo>
{
    public override CultureInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return CultureInfo.GetCultureInfo(reader.GetString() ?? string.Empty);
    }

    public override void Write(Utf8JsonWriter writer, CultureInfo value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.Name);
    }
}
