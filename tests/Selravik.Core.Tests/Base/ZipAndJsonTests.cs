/*
 * Checks two small core services through their public entry points. The zip service's archives are
 * reopened with System.IO.Compression and SharpZipLib to inspect what was really written. The JSON
 * helpers and converters have their output compared as exact strings. Each test builds its own
 * inputs, so no state is shared between tests. The nested Item record and Color enum exist only as
 * serialisation subjects, and Color.Green has ordinal 1, which the converter test relies on.
 */
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using Newtonsoft.Json;
using Selravik.Core.Contracts.Error;
using Selravik.Core.Contracts.JsonConverters;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.Responses;
using Selravik.Core.Helpers;
using Selravik.Core.Services;
using Xunit;

namespace Selravik.Core.Tests.Base;

public class ZipAndJsonTests
{
    public record Item(string Keyword, int Order, bool IsAutoAdded);

    public enum Color { Red, Green }

    [Fact]
    public void ZipArchiveHoldsEveryFile()
    {
        var zip = new ZipService().CreateZipArchive(
            new[] { new FileModel("a.txt", "A"u8.ToArray()), new FileModel("b.txt", "BB"u8.ToArray()) }, "out.zip");

        // Reading the bytes back through an independent zip reader shows the archive is well
        // formed, not just that some bytes came back. The entry names checked next are expected in
        // the same order as the input files.
        using var archive = new ZipArchive(new MemoryStream(zip.FileData));
        Assert.Equal("out.zip", zip.FileName);
        Assert.Equal(new[] { "a.txt", "b.txt" }, archive.Entries.Select(e => e.Name));
        using var reader = new StreamReader(archive.GetEntry("b.txt")!.Open());
        Assert.Equal("BB", reader.ReadToEnd());
    }

    [Fact]
    public void PasswordZipIsAes256AndOpensOnlyWithThePassword()
    {
        // The 5000-byte payload is compared byte for byte after decryption, so any truncation or
        // corruption would fail the test.
        var data = Encoding.UTF8.GetBytes(new string('z', 5000));
        var zip = new ZipService().CreatePasswordProtectedZipArchive(new FileModel("s.txt", data), "s.zip", "pw");

        using var file = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.FileData)) { Password = "pw" };
        var entry = file.GetEntry("s.txt");
        Assert.True(entry.IsCrypted);
        Assert.Equal(256, entry.AESKeySize);
        var content = new MemoryStream();
        file.GetInputStream(entry).CopyTo(content);
        Assert.Equal(data, content.ToArray());

        // The password is changed on the same open file, so only the key differs between the
        // successful read above and this one, which must throw.
        file.Password = "wrong";
        Assert.ThrowsAny<Exception>(() => file.GetInputStream(entry).CopyTo(Stream.Null));
    }

    [Fact]
    public void JsonHelperHonoursNamingAndIgnoredProperties()
    {
        var item = new Item("k", 2, true);

        // The camel-case option lowers only the first letter, so IsAutoAdded becomes isAutoAdded.
        Assert.Equal("{\"keyword\":\"k\",\"order\":2,\"isAutoAdded\":true}",
            JsonHelper.SerializeToJson(item, SerializationOptions.WithCamelCasePropertyNames()));
        // Without naming options the names keep their Pascal case, and both listed properties are
        // dropped from each array element, leaving only Keyword.
        Assert.Equal("[{\"Keyword\":\"k\"}]",
            JsonHelper.SerializeToJsonIgnoringProperties(new[] { item }, new[] { "IsAutoAdded", "Order" }));
        // Records compare by value, so equality after the round trip means every member survived.
        Assert.Equal(item, JsonHelper.DeserializeFromJson<Item>(JsonHelper.SerializeToJson(item)));
    }

    [Fact]
    public void InvalidJsonIsLoggedWithoutContentAndRethrown()
    {
        // The inner logger records entries so the test can inspect what the privacy wrapper passed
        // on.
        var inner = new RecordingLogger<ZipAndJsonTests>();

        Assert.ThrowsAny<Newtonsoft.Json.JsonException>(() =>
            JsonHelper.DeserializeObjectWithLogging<Item>("<html>secret</html>", new FallbackPrivacyLogger<ZipAndJsonTests>(inner)));

        // Exactly one entry is expected. The offending input must not appear in its message, even
        // though the exception still reaches the caller.
        var entry = Assert.Single(inner.Entries);
        Assert.DoesNotContain("secret", entry.Message);
    }

    [Fact]
    public void ContractJsonConvertersWriteAndReadTheWireForm()
    {
        var options = new JsonSerializerOptions { Converters = { new EnumToStringJsonConverter<Color>(), new DateTimeUtcJsonConverter(), new TimeSpanJsonConverter() } };

        Assert.Equal("\"Green\"", System.Text.Json.JsonSerializer.Serialize(Color.Green, options));
        // Reading accepts the numeric ordinal (1 is Green) and, on the next line, a name in
        // another letter case. An unknown name is an error rather than a default value.
        Assert.Equal(Color.Green, System.Text.Json.JsonSerializer.Deserialize<Color>("1", options));
        Assert.Equal(Color.Green, System.Text.Json.JsonSerializer.Deserialize<Color>("\"green\"", options));
        Assert.Throws<System.Text.Json.JsonException>(() => System.Text.Json.JsonSerializer.Deserialize<Color>("\"Blue\"", options));
        // A DateTime of unspecified kind is written with a Z suffix, and a string without one is
        // read back as UTC.
        Assert.Equal("\"2024-01-02T03:04:05Z\"", System.Text.Json.JsonSerializer.Serialize(new DateTime(2024, 1, 2, 3, 4, 5), options));
        Assert.Equal(DateTimeKind.Utc, System.Text.Json.JsonSerializer.Deserialize<DateTime>("\"2024-01-02T03:04:05\"", options).Kind);
        Assert.Equal(TimeSpan.FromMinutes(90), System.Text.Json.JsonSerializer.Deserialize<TimeSpan>(System.Text.Json.JsonSerializer.Serialize(TimeSpan.FromMinutes(90), options), options));

        // No options are passed here, yet OrganizationId is expected to write as a bare number and
        // to read from a quoted string.
        Assert.Equal("{\"Id\":42}", System.Text.Json.JsonSerializer.Serialize(new { Id = new OrganizationId(42) }));
        Assert.Equal(new OrganizationId(42), System.Text.Json.JsonSerializer.Deserialize<OrganizationId>("\"42\""));
    }

    [Fact]
    public void ErrorResponseJsonHasCamelCaseTextEnumAndNoNulls()
    {
        // The test expects camel-case keys, the enum written as its name, and the null exception
        // left out of the JSON entirely.
        var json = ResultErrorResponse<Color>.Failed(new ResponseError<Color> { Type = Color.Green, Description = "d" }).ToJson();

        Assert.Contains("\"type\":\"Green\"", json);
        Assert.Contains("\"succeeded\":false", json);
        Assert.DoesNotContain("exception", json);
    }

}
