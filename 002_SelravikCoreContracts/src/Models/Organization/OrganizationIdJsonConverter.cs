/*
 * Converts OrganizationId to and from JSON. Reading accepts either a JSON number or a string that
 * holds a number, while writing always emits a plain number.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Selravik.Core.Contracts.Models.Organization;

public class OrganizationIdJsonConverter : JsonConverter<OrganizationId>
{
    public override OrganizationId Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number)
        {
            // GetInt32 throws when the number is not an integer that fits in Int32.
            return new OrganizationId(reader.GetInt32());
        }
        if (reader.TokenType == JsonTokenType.String)
        {
            // A string such as "42" parses to 42 and is written back as 42. A non-numeric string
            // makes int.Parse throw.
            return new OrganizationId(int.Parse(reader.GetString()!));
        }
        throw new JsonException($"Cannot convert {reader.TokenType} to {nameof(OrganizationId)}.");
    }

    public override void Write(Utf8JsonWriter writer, OrganizationId value, JsonSerializerOptions options)
    {
        writer.WriteNumberValue(value.Id);
    }
}
