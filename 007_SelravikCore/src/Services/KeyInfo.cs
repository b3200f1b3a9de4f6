/*
 * Holds an AES key, the fallback IV used for data without a header, and the key's version. It is
 * built from base64 strings or raw bytes, with version -1 when no version is given.
 */
using System;
using System.Security.Cryptography;

namespace Selravik.Core.Services;
public class KeyInfo
{

    public const int DefaultVersion = -1;
    public int Version { get; }
    public byte[] Key { get; }
    public byte[] FallbackIv { get; }
    /// <summary>
    /// Size in bits, taken from the byte length: a 32-byte key gives 256.
    /// </summary>
    public int KeySize => Key.Length * 8;
    public string KeyString => Convert.ToBase64String(Key);
    public string FallbackIvString => Convert.ToBase64String(FallbackIv);

    public static KeyInfo CreateNewKeys(int version = DefaultVersion)
    {
        using var aes = Aes.Create();
        return new KeyInfo(aes.Key, aes.IV, version);
    }

    public KeyInfo(string key, string fallbackIv) : this(key, fallbackIv, DefaultVersion) { }

    public KeyInfo(string key, string fallbackIv, int version)
    {
        Key = Convert.FromBase64String(key);
        FallbackIv = Convert.FromBase64String(fallbackIv);
        Version = version;
    }

    public KeyInfo(byte[] key, byte[] fallbackIv) : this(key, fallbackIv, DefaultVersion) { }

    public KeyInfo(byte[] key, byte[] fallbackIv, int version)
    {
        Key = key;
        FallbackIv = fallbackIv;
        Version = version;
    }

    /// <summary>
    /// The default version shows as "[default] " with a trailing space, and any other version shows
    /// as its number.
    /// </summary>
    public string VersionAsString => Version == DefaultVersion ? "[default] " : Version.ToString();
}
