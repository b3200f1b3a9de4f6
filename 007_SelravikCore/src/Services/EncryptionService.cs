/*
 * Encrypts and decrypts strings, byte arrays and streams with AES, and prefixes each output with
 * an EncryptionHeader recording the key version and the random IV. One key, chosen at
 * construction, encrypts. Any key in the version table can decrypt, selected by the header's
 * version. Untagged input is read with the default header, which has version -1 and a key's
 * fallback IV. RotateKeyIfNeeded combines both paths to re-encrypt values written under another
 * key version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Services;

public sealed class EncryptionService : IEncryptionService, IEncryptor, IDecryptor, IKeyRotationService<string>
{
    private const int IvLength = 16;
    /// <summary>
    /// When set, it picks the encrypting key from the version-sorted array for every later
    /// multi-key construction. When it is unset or returns null, the highest version wins.
    /// </summary>
    internal static Func<KeyInfo[], KeyInfo> EncryptionKeyResolver { get; set; }
    private readonly ILogger? _logger;
    private readonly KeyInfo _encryptionKey;
    private readonly Dictionary<int, byte[]> _keyByVersion;
    private readonly EncryptionHeader _defaultHeader;

    /// <summary>
    /// In the single-key form, that one key both encrypts and decrypts, and its own fallback IV
    /// serves untagged input. No logger is kept, so key rotations are not logged.
    /// </summary>
    public EncryptionService(KeyInfo key)
    {
        this._encryptionKey = key;
        this._keyByVersion = new Dictionary<int, byte[]> { { key.Version, key.Key } };
        this._defaultHeader = EncryptionHeader.CreateDefaultHeader(key.FallbackIv);
    }

    public EncryptionService(KeyInfo[] keys, ILogger logger)
    {
        var keyInfos = keys.OrderBy(x => x.Version).ToArray();
        this._encryptionKey = EncryptionKeyResolver?.Invoke(keyInfos) ?? keyInfos.Last();
        // ToDictionary throws ArgumentException if two keys share a version.
        this._keyByVersion = keys.ToDictionary(x => x.Version, x => x.Key);
        // keyInfos is sorted ascending, so the fallback IV comes from the lowest version. For
        // example, among versions 1, 2 and 5 it comes from version 1.
        this._defaultHeader = EncryptionHeader.CreateDefaultHeader(keyInfos.First().FallbackIv);
        _logger = logger;
    }

    /// <summary>
    /// Writes a freshly generated key and IV, base64-encoded, to the console under the default
    /// version.
    /// </summary>
    public static void GenerateKeys()
    {
        var newKey = KeyInfo.CreateNewKeys(KeyInfo.DefaultVersion);
        Console.WriteLine("Key:" + newKey.KeyString);
        Console.WriteLine("IV:" + newKey.FallbackIvString);
    }


    public string EncryptToString(string input)
    {
        // Use the new method to encrypt the plainText
        var (cipherText, iv) = EncryptToByteArray(input);

        // Convert ciphertext byte array to base64 string
        string cipherTextBase64 = Convert.ToBase64String(cipherText);

        // Only the ciphertext is base64-encoded and the header stays readable. The result is
        // VERSION=2_IV= followed by 24 base64 IV characters, an underscore and the ciphertext.
        return EncryptionHeader.Create(_encryptionKey.Version, iv).ToHeaderString() + cipherTextBase64;
    }


    public async Task<MemoryStream> EncryptToStreamAsync(Stream input)
    {
        MemoryStream outputStream = new MemoryStream();
        await EncryptToStreamAsync(input, outputStream);
        outputStream.Position = 0; // Reset the position of the output stream for future use
        return outputStream;
    }
    public async Task EncryptToStreamAsync(Stream input, Stream targetStream)
    {
        // A seekable input is rewound so its whole content is encrypted even if it was read
        // earlier. A non-seekable input is encrypted from its current position.
        if (input.CanSeek)
        {
            input.Position = 0;
        }

        using Aes aesAlg = Aes.Create();

        // Prepend the header to the output stream
        string headerString = EncryptionHeader.Create(_encryptionKey.Version, aesAlg.IV).ToHeaderString();
        // The header bytes are written before any ciphertext, so decryption can parse them from
        // the front of the stream.
        byte[] headerBytes = Encoding.UTF8.GetBytes(headerString);
        // Asynchronously write the header bytes to the output stream
        await targetStream.WriteAsync(headerBytes, 0, headerBytes.Length);

        // Create an encryptor to perform the stream transform.
        using ICryptoTransform encryptor = GetEncryptor(aesAlg);

        // Create the streams used for encryption.
        using (CryptoStream csEncrypt = CreateCryptoStream(targetStream, encryptor, CryptoStreamMode.Write, true))
        {
            // leaveOpen keeps targetStream usable after the CryptoStream is disposed. Disposing it
            // at the end of this block writes the final padded block.
            await input.CopyToAsync(csEncrypt);
        }
    }

    public async Task<byte[]> EncryptToByteArrayAsync(byte[] cipherArray)
    {
        using MemoryStream cipherStream = new MemoryStream(cipherArray);
        using (MemoryStream encryptedStream = await EncryptToStreamAsync(cipherStream))
        {
            return encryptedStream.ToArray();
        }
    }

    /// <summary>
    /// Helper method to encrypt a string.
    /// </summary>
    /// <param name="plainText">The plain text to encrypt.</param>
    /// <returns>The cipher text as a byte array and IV as a byte array.</returns>
    private (byte[] CipherText, byte[] IV) EncryptToByteArray(string plainText)
    {
        using Aes aesAlg = Aes.Create();
        using ICryptoTransform encryptor = GetEncryptor(aesAlg);
        using MemoryStream msEncrypt = new MemoryStream();
        // The writer and the crypto stream must be disposed before ToArray so that the final
        // padded block is flushed into msEncrypt.
        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
        {
            swEncrypt.Write(plainText);
        }
        return (msEncrypt.ToArray(), aesAlg.IV);
    }

    public string DecryptToString(string cipherText)
    {
        // Null or empty input decrypts to an empty string without any key lookup.
        if (string.IsNullOrEmpty(cipherText))
        {
            return string.Empty;
        }

        var header = EncryptionHeader.Parse(cipherText, _defaultHeader);
        // Untagged text gets the default header with version -1. A key with that version must then
        // be in the table, or InvalidOperationException is thrown.
        byte[] key = GetEncryptionKey(header);
        // The base64 ciphertext starts right after the header. For the default header, Length is
        // 0, so the whole string is decoded.
        byte[] cipherArray = Convert.FromBase64String(cipherText.Substring(header.Length));

        return DecryptToString(cipherArray, key, header.Iv);
    }

    private string DecryptToString(byte[] cipherText, byte[] key, byte[] iv)
    {
        using Aes aesAlg = Aes.Create();
        using ICryptoTransform decryptor = GetDecryptor(aesAlg, key, iv);
        using MemoryStream msDecrypt = new MemoryStream(cipherText);
        using CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
        using StreamReader srDecrypt = new StreamReader(csDecrypt);
        // Read the decrypted bytes and then convert to string
        return srDecrypt.ReadToEnd();
    }


    /// <summary>
    /// Asynchronously decrypts a stream.
    /// </summary>
    /// <param name="cipherStream">Stream to be decrypted.</param>
    /// <param name="targetStream">Stream to read the result from.</param>
    /// <returns>A task that completes when the decrypted content has been written to the target stream.</returns>
    public async Task DecryptToStreamAsync(Stream cipherStream, Stream targetStream)
    {
        // Parse the header and read data for decryption
        EncryptionHeader header = EncryptionHeader.Parse(cipherStream, _defaultHeader);
        byte[] key = GetEncryptionKey(header);

        if (header.Iv.Length != IvLength)
        {
            throw new CryptographicException("Invalid IV length. Expected 16 bytes.");
        }

        // Move the position past the header to process the encrypted message
        if (cipherStream.CanSeek)
        {
            // Parse rewound a seekable stream to position 0, so the header is skipped here. A
            // non-seekable tagged stream already had exactly its header bytes consumed during
            // parsing.
            cipherStream.Seek(header.Length, SeekOrigin.Begin);
        }

        using Aes aesAlg = Aes.Create();
        using ICryptoTransform decryptor = GetDecryptor(aesAlg, key, header.Iv);
        using CryptoStream csDecrypt = CreateCryptoStream(cipherStream, decryptor, CryptoStreamMode.Read, true);
        await csDecrypt.CopyToAsync(targetStream);
        if (targetStream.CanSeek)
        {
            // The target is rewound so the caller can read the plain data from the start.
            targetStream.Seek(0, SeekOrigin.Begin);
        }
        return;
    }

    /// <summary>
    /// Asynchronously decrypts a byte array.
    /// </summary>
    /// <param name="input">Bytearray to be decrypted.</param>
    /// <returns>The decrypted byte array.</returns>
    public async Task<byte[]> DecryptToByteArrayAsync(byte[] input)
    {
        using MemoryStream inputStream = new MemoryStream(input);
        using (MemoryStream targetStream = new MemoryStream())
        {
            await DecryptToStreamAsync(inputStream, targetStream);
            targetStream.Position = 0;
            return targetStream.ToArray();
        }
    }

    /// <summary>
    /// Unlike EncryptToString, the header bytes are base64-encoded together with the ciphertext.
    /// The result is therefore read back by DecryptToByteArrayAsync(string), not by
    /// DecryptToString.
    /// </summary>
    public async Task<string> EncryptToStringAsync(byte[] cipherArray)
    {
        byte[] encryptedBytes = await EncryptToByteArrayAsync(cipherArray);
        return Convert.ToBase64String(encryptedBytes);
    }


    public async Task<byte[]> DecryptToByteArrayAsync(string input)
    {
        byte[] encryptedBytes = Convert.FromBase64String(input);
        return await DecryptToByteArrayAsync(encryptedBytes);
    }

    public int GetCurrentEncryptionKeyVersion() => _encryptionKey.Version;

    /// <summary>
    /// Empty values and values already under the current key version come back unchanged. Any other
    /// value is decrypted with its own version's key and re-encrypted with the current one; for
    /// example, a VERSION=1 value becomes a VERSION=2 value when key 2 encrypts. Untagged values
    /// count as version -1.
    /// </summary>
    public string RotateKeyIfNeeded(string encryptedValue, Func<string> logMessage)
    {
        if (string.IsNullOrEmpty(encryptedValue))
        {
            return encryptedValue;
        }

        if (IsCurrentVersion(encryptedValue))
        {
            return encryptedValue;
        }

        string plainTextValue = DecryptToString(encryptedValue);
        string newEncryptedValue = EncryptToString(plainTextValue);
        LogKeyRotation(logMessage);
        return newEncryptedValue;
    }

    private bool IsCurrentVersion(string encryptedValue) => IsCurrentVersion(EncryptionHeader.Parse(encryptedValue, _defaultHeader));

    private bool IsCurrentVersion(EncryptionHeader header) => header.Version == _encryptionKey.Version;

    private void LogKeyRotation(Func<string> message)
    {
        // The message delegate runs only when a logger exists and debug logging is enabled.
        if (_logger?.IsEnabled(LogLevel.Debug) == true)
        {
            _logger.LogDebug("Key rotated: " + message());
        }
    }

    private byte[] GetEncryptionKey(EncryptionHeader header)
    {
        return _keyByVersion.TryGetValue(header.Version, out byte[] key) ? key : throw new InvalidOperationException("No key found for version " + header.Version);
    }

    private ICryptoTransform GetEncryptor(Aes aesAlg)
    {
        // Only the key is set here. The IV stays the random one that Aes.Create generated, which
        // the callers write into the header.
        aesAlg.Key = this._encryptionKey.Key;
        return aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
    }

    private ICryptoTransform GetDecryptor(Aes aesAlg, byte[] key, byte[] iv)
    {
        aesAlg.Key = key;
        aesAlg.IV = iv;
        return aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
    }

    private static CryptoStream CreateCryptoStream(Stream stream, ICryptoTransform encryptor, CryptoStreamMode mode, bool leaveOpen)
    {
        return (CryptoStream)Activator.CreateInstance(typeof(CryptoStream), new object[] { stream, encryptor, mode, leaveOpen })!;
    }
}
