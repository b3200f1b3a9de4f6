namespace Selravik.Neon.Client.Core.Services
{
    /// <summary>
    /// GetApiKeyInClearText accepts a key that may or may not be encrypted, while Decrypt expects
    /// encrypted input.
    /// </summary>
    public interface IApiKeyEncryptionService
    {
        /// <summary>
        /// Retrieves the API key in clear text.
        /// </summary>
        /// <returns>The API key decrypted.</returns>
        string GetApiKeyInClearText(string maybeEncryptedApiKey);

        /// <summary>
        /// Encrypt the given cleartext API key with the 3DES algorithm.
        /// </summary>
        /// <param name="cleartextApiKey">Cleartext API key.</param>
        /// <returns>The API key encrypted in a Base64 formatted string.</returns>
        string Encrypt(string cleartextApiKey);

        /// <summary>
        /// Decrypt the given encrypted API key with the 3DES algorithm.
        /// </summary>
        /// <param name="encryptedApiKey">Encrypted API key.</param>
        /// <returns>The API key decrypted.</returns>
        string Decrypt(string encryptedApiKey);
    }
}
