/*
 * Tests versioned string encryption and the wrappers built on it. Ciphertext starts with a
 * "VERSION=n_IV=" header naming the key version, the newest version encrypts, and every known
 * version still decrypts. Rotation re-encrypts only values of older keys, and headerless legacy
 * values decrypt with the default key and its fallback IV. It also covers the organization
 * service's byte, string and stream APIs, and privacy loggers that either put the sensitive part
 * encrypted in a log scope or mask it.
 */
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Services;
using Xunit;

namespace Selravik.Core.Tests.Base;

public class EncryptionTests
{
    /// <summary>
    /// Two keys shared by all tests, versions 1 and 2.
    /// </summary>
    private static readonly KeyInfo V1 = KeyInfo.CreateNewKeys(1);
    private static readonly KeyInfo V2 = KeyInfo.CreateNewKeys(2);

    [Fact]
    public void EncryptsWithNewestKeyAndDecryptsEveryKnownVersion()
    {
        var oldService = new EncryptionService(new[] { V1 }, NullLogger.Instance);
        // Here keys are listed V2, V1; the rotation test lists V1, V2. Both encrypt with version
        // 2, so the newest key is picked by version number, not by position.
        var service = new EncryptionService(new[] { V2, V1 }, NullLogger.Instance);

        var c1 = oldService.EncryptToString("geheim");
        var c2 = service.EncryptToString("geheim");

        Assert.StartsWith("VERSION=1_IV=", c1);
        Assert.StartsWith("VERSION=2_IV=", c2);
        // A fresh IV per call makes two encryptions of the same text differ.
        Assert.NotEqual(c2, service.EncryptToString("geheim"));
        Assert.Equal("geheim", service.DecryptToString(c1));
        Assert.Equal("geheim", service.DecryptToString(c2));
        Assert.Equal(2, service.GetCurrentEncryptionKeyVersion());
        // A service that lacks key 2 cannot read a version 2 value and throws.
        Assert.Throws<InvalidOperationException>(() => oldService.DecryptToString(c2));
    }

    [Fact]
    public void RotatesOnlyValuesOfOlderKeys()
    {
        var oldValue = new EncryptionService(new[] { V1 }, NullLogger.Instance).EncryptToString("x");
        var service = new EncryptionService(new[] { V1, V2 }, NullLogger.Instance);

        var rotated = service.RotateKeyIfNeeded(oldValue, () => "test");

        Assert.StartsWith("VERSION=2_", rotated);
        Assert.Equal("x", service.DecryptToString(rotated));
        // A value already on the current key is returned as the same instance, not encrypted
        // again.
        Assert.Same(rotated, service.RotateKeyIfNeeded(rotated, () => "test"));
        // An empty value passes through unchanged.
        Assert.Equal("", service.RotateKeyIfNeeded("", () => "test"));
    }

    [Fact]
    public void DecryptsValuesWithoutHeaderWithDefaultKeyAndFallbackIv()
    {
        var key = KeyInfo.CreateNewKeys();
        using var aes = Aes.Create();
        var plain = Encoding.UTF8.GetBytes("legacy");
        // The legacy format is plain Base64 of AES output under the key and its fallback IV, with
        // no version header.
        var legacy = Convert.ToBase64String(aes.CreateEncryptor(key.Key, key.FallbackIv).TransformFinalBlock(plain, 0, plain.Length));

        Assert.Equal("legacy", new EncryptionService(key).DecryptToString(legacy));
        Assert.Equal("", new EncryptionService(key).DecryptToString(""));
    }

    [Fact]
    public async Task BinaryRoundTripThroughOrganizationService()
    {
        var service = new OrganizationEncryptionService(new[] { V1, V2 }, NullLogger<OrganizationEncryptionService>.Instance, new OrganizationId(3));
        // 10004 bytes, enough to span many AES blocks.
        var data = Encoding.UTF8.GetBytes(new string('a', 10000) + "ende");

        var cipher = await service.EncryptToByteArrayAsync(data);

        // Binary output begins with the same ASCII header as the string form, so the first 20
        // bytes decode as text.
        Assert.StartsWith("VERSION=2_IV=", Encoding.UTF8.GetString(cipher, 0, 20));
        Assert.Equal(data, await service.DecryptToByteArrayAsync(cipher));
        // Output of the string API also decrypts through the byte array path.
        Assert.Equal(data, await service.DecryptToByteArrayAsync(await service.EncryptToStringAsync(data)));

        // a stream that cannot seek, read as it arrives
        var compressed = new MemoryStream();
        using (var gzip = new GZipStream(compressed, CompressionLevel.Fastest, leaveOpen: true))
        {
            gzip.Write(cipher);
        }
        compressed.Position = 0;
        var decrypted = new MemoryStream();
        // The decompressing GZipStream cannot seek, so decryption has to read the header and data
        // in order.
        await service.DecryptToStreamAsync(new GZipStream(compressed, CompressionMode.Decompress), decrypted);
        Assert.Equal(data, decrypted.ToArray());
    }

    [Fact]
    public void PrivacyLoggerWritesMessageInClearAndSensitivePartEncryptedInScope()
    {
        var inner = new RecordingLogger<EncryptionTests>();
        var encryption = new OrganizationEncryptionService(new EncryptionService(V1));

        // An organization id of 7 is set in context for the warning with a sensitive part.
        new PrivacyLogger<EncryptionTests>(inner, encryption, new FixedOrganization(new OrganizationId(7)))
            .LogSensitiveWarning("login failed", "user=alice");
        // With no organization the context lookup would throw; the entry still gets OrganizationId
        // 0, as asserted below.
        new PrivacyLogger<EncryptionTests>(inner, encryption, new FixedOrganization(null))
            .LogSensitiveTrace("outside organization", "x");

        var (level, message, scopes) = inner.Entries[0];
        Assert.Equal(LogLevel.Warning, level);
        Assert.Equal("login failed", message);
        // The entry carries exactly one scope: a dictionary with the organization id and the
        // encrypted sensitive text.
        var scope = Assert.IsType<Dictionary<string, object>>(Assert.Single(scopes));
        Assert.Equal(7, scope["OrganizationId"]);
        Assert.DoesNotContain("alice", (string)scope["EncryptedMessage"]);
        // The same organization service decrypts the scope value back to the sensitive text.
        Assert.Equal("user=alice", encryption.DecryptToString((string)scope["EncryptedMessage"]));
        Assert.Equal(0, ((Dictionary<string, object>)inner.Entries[1].Scopes.Single())["OrganizationId"]);
    }

    [Fact]
    public void FallbackPrivacyLoggerMasksSensitivePart()
    {
        var inner = new RecordingLogger<EncryptionTests>();
        var logger = new FallbackPrivacyLogger<EncryptionTests>(inner);

        // The message with two trailing spaces is logged as "request failed ****": the sensitive
        // text never appears and four asterisks stand in its place after one space.
        logger.LogSensitiveError("request failed  ", "password=1234");

        Assert.Equal("request failed ****", inner.Entries[0].Message);
        Assert.Equal(LogLevel.Error, inner.Entries[0].Level);
    }
}
