/*
 * Turns stored API key values into clear text and back. An encrypted value is the injected
 * device-scoped service's output with a fixed prefix in front, so GetApiKeyInClearText accepts
 * either form, and Encrypt and Decrypt add or strip that prefix around the device-scoped call.
 */
using System;
using Selravik.Core.Services;

namespace Selravik.Neon.Client.Core.Services
{
    public class ApiKeyEncryptionService : IApiKeyEncryptionService
    {
        private const string DefaultApiKey = "N0_Secret";
        private const string EncryptedPrefix = "Encrypted_";

        private readonly IDeviceScopedEncryptionService _deviceScopedEncryptionService;

        public ApiKeyEncryptionService(IDeviceScopedEncryptionService deviceScopedEncryptionService)
        {
            _deviceScopedEncryptionService = deviceScopedEncryptionService;
        }

        public string GetApiKeyInClearText(string maybeEncryptedApiKey)
        {
            // A null or empty stored value falls back to the built-in default key instead of
            // failing.
            if (string.IsNullOrEmpty(maybeEncryptedApiKey))
            {
                return DefaultApiKey;
            }
            if (maybeEncryptedApiKey.StartsWith(EncryptedPrefix))
            {
                return this.Decrypt(maybeEncryptedApiKey);
            }

            // A value without the prefix is taken as clear text and returned unchanged.
            return maybeEncryptedApiKey;
        }

        public string Decrypt(string encryptedApiKey)
        {
            if (!encryptedApiKey.StartsWith(EncryptedPrefix))
            {
                throw new Exception("API key is expected to be encrypted, but it is clear text.");
            }

            return _deviceScopedEncryptionService.Decrypt(encryptedApiKey.Substring(EncryptedPrefix.Length));
        }

        public string Encrypt(string cleartextApiKey)
        {
            return EncryptedPrefix + _deviceScopedEncryptionService.Encrypt(cleartextApiKey);
        }
    }
}
