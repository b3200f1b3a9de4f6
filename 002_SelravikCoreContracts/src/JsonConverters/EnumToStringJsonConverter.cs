/*
 * Converts an enum to its member name in JSON, accepting either a name or an integer when reading.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selravik.Core.Contracts.JsonConverters;

/// <summary>
/// Writes the enum name; reads a name or a number.
/// </summary>
public class EnumToStringJsonConverter<TEnum> : JsonConverter<TEnum> where TEnum : struct, Enum
{
    public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number)
        {
            // There is no defined-value check, so 99 is accepted even when no member has that
            // value.
            return (TEnum)Enum.ToObject(typeof(TEnum), reader.GetInt64());
        }
        var text = reader.GetString();
        // Name matching ignores case; any text that does not parse throws a JsonException.
        return Enum.TryParse(text, true, out TEnum value) ? value : throw new JsonException($"'{text}' is no value of {typeof(TEnum).Name}.");
    }

    public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.ToString());
    }
}
