using System.Security.Cryptography;

namespace Selravik.Core.Services;

/// <summary>
/// Provides methods to encrypt and decrypt strings using device-specific encryption.
/// </summary>
/// <remarks>
/// This service uses the device's specific characteristics and the Windows Data Protection API (DPAPI) to encrypt and decrypt strings.
/// The encryption is scoped to the local machine, providing a level of security that is tied to the device.
/// </remarks>
public interface IDeviceScopedEncryptionService
{
    /// <summary>
    /// Encrypts a plain text string into a device-scoped encrypted string.
    /// </summary>
    /// <param name="input">The plain text string to be encrypted.</param>
    /// <returns>A device-scoped encrypted string in a URL-safe format.</returns>
    string Encrypt(string input);

    /// <summary>
    /// Decrypts a device-scoped encrypted string back into its original plain text form.
    /// </summary>
    /// <param name="cipherText">The encrypted string to be decrypted.</param>
    /// <returns>The decrypted plain text string.</returns>
    string Decrypt(string cipherText);
}
