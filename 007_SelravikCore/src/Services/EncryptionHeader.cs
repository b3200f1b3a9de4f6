/*
 * Builds and parses the text header that precedes encrypted data, in the form
 * VERSION={version}_IV={base64 IV}_, so a reader can pick the key version and IV that were used.
 * Parsing accepts a string, a byte array or a stream. Input without a header yields the caller's
 * default header instead of failing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Selravik.Core.Services;

public class EncryptionHeader
{
    public const string GeneralVersionPrefix = "VERSION=";
    private const int IvLength = 16;
    private static readonly string SampleIv = Convert.ToBase64String(Encoding.UTF8.GetBytes(new string('x', IvLength)));
    private static readonly string SampleMaxVersion = int.MaxValue.ToString();
    private static readonly Regex HeaderRegex = new(@"^VERSION=(-?\d+)_IV=([A-Za-z0-9+/=]+)_", RegexOptions.Compiled);
    /// <summary>
    /// Upper bound on the header's length. A 16-byte IV is 24 base64 characters, so the bound is 8
    /// + 10 + 4 + 24 + 1 = 47, which caps how much of an array or stream is read for parsing.
    /// </summary>
    private static readonly int MaxHeaderSize = $"{GeneralVersionPrefix}{SampleMaxVersion}_IV={SampleIv}_".Length;

    public int Version { get; init; }
    public byte[] Iv { get; init; }
    public int Length { get; init; }

    private EncryptionHeader(int version, byte[] iv, int? length = null)
    {
        Version = version;
        Iv = iv;
        // Without an explicit length, the header string's own length is used. For version 3 with a
        // 16-byte IV that length is 38.
        Length = length ?? ToHeaderString().Length;
    }

    public static EncryptionHeader Create(int version, byte[] iv, int? length = null) => new(version, iv, length);

    /// <summary>
    /// Version -1 with length 0 marks untagged data: the whole input is treated as ciphertext and
    /// is decrypted with the fallback IV.
    /// </summary>
    public static EncryptionHeader CreateDefaultHeader(byte[] iv) => new(-1, iv, 0);

    public static EncryptionHeader Parse(string cipherText, EncryptionHeader defaultHeader)
    {
        var match = HeaderRegex.Match(cipherText);

        if (!match.Success) return defaultHeader;

        int version = int.Parse(match.Groups[1].Value);
        byte[] iv = Convert.FromBase64String(match.Groups[2].Value);
        int length = match.Length;

        return Create(version, iv, length);
    }

    public static EncryptionHeader Parse(byte[] cipherArray, EncryptionHeader defaultHeader)
    {
        return Parse(Encoding.UTF8.GetString(cipherArray.Take(MaxHeaderSize).ToArray()), defaultHeader);
    }

    public static EncryptionHeader Parse(Stream cipherStream, EncryptionHeader defaultHeader)
    {
        byte[] buffer = new byte[MaxHeaderSize];
        int bytesRead = 0;
        if (cipherStream.CanSeek)
        {
            bytesRead = cipherStream.Read(buffer, 0, MaxHeaderSize);
            // After peeking, a seekable stream is rewound to the start, so the caller must skip
            // Length bytes itself.
            cipherStream.Position = 0;
        }
        else
        {
            // A stream that cannot go back is read only up to the header's second '_', its end,
            // so the cipher text after it stays in the stream.
            int underscores = 0;
            int next;
            while (underscores < 2 && bytesRead < MaxHeaderSize && (next = cipherStream.ReadByte()) != -1)
            {
                buffer[bytesRead++] = (byte)next;
                if (next == '_') underscores++;
            }
        }
        buffer = buffer.Take(bytesRead).ToArray();
        string partialString = Encoding.UTF8.GetString(buffer);

        return Parse(partialString, defaultHeader);
    }

    public static bool IsEncryptedString(string value) => value is not null && HeaderRegex.IsMatch(value);

    public string ToHeaderString() => $"{GeneralVersionPrefix}{Version}_IV={Convert.ToBase64String(Iv)}_";

    public string GetVersionPrefix() => $"{GeneralVersionPrefix}{Version}";

    public override string ToString() => ToHeaderString();
}
