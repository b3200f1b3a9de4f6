/*
 * Wraps one IEncryptionService and forwards every encrypt, decrypt, key-version and rotation call
 * to it unchanged, adding no logic of its own. An optional organization id is stored only so the
 * debugger shows which organization an instance belongs to. An instance is built either from an
 * existing encryption service or from a key array and logger, which are first turned into a new
 * EncryptionService.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Models.Organization;

namespace Selravik.Core.Services
{
    /// <summary>
    /// nq drops the quotes around the string GetDebuggerName returns in debugger windows.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerName(), nq}")]
    public sealed class OrganizationEncryptionService : IOrganizationEncryptionService
    {
        //
        // Summary:
        //     ctor
        public OrganizationEncryptionService(IEncryptionService encryptionService, OrganizationId? organizationId = null)
        {
            this._encryptionService = encryptionService;
            // Null is allowed and only changes the debugger name.
            this._organizationId = organizationId;
        }

        //
        // Summary:
        //     ctor
        public OrganizationEncryptionService(KeyInfo[] keys, ILogger<OrganizationEncryptionService> logger, OrganizationId? organizationId = null) : this(new EncryptionService(keys, logger), organizationId)
        {
        }


        public string EncryptToString(string input)
        {
            return this._encryptionService.EncryptToString(input);
        }


        public Task<MemoryStream> EncryptToStreamAsync(Stream input)
        {
            // The cast calls the IEncryptor member on the inner object; if that object did not
            // implement IEncryptor it would throw InvalidCastException.
            return ((IEncryptor)this._encryptionService).EncryptToStreamAsync(input);
        }

        public Task EncryptToStreamAsync(Stream input, Stream targetStream)
        {
            return ((IEncryptor)this._encryptionService).EncryptToStreamAsync(input, targetStream);
        }

        public Task<byte[]> EncryptToByteArrayAsync(byte[] cipherArray)
        {
            return this._encryptionService.EncryptToByteArrayAsync(cipherArray);
        }

        public Task<string> EncryptToStringAsync(byte[] cipherArray)
        {
            return this._encryptionService.EncryptToStringAsync(cipherArray);
        }


        public string DecryptToString(string cipherText)
        {
            return this._encryptionService.DecryptToString(cipherText);
        }

        public Task DecryptToStreamAsync(Stream cipherStream, Stream targetStream)
        {
            return this._encryptionService.DecryptToStreamAsync(cipherStream, targetStream);
        }

        public Task<byte[]> DecryptToByteArrayAsync(byte[] input)
        {
            // The same pattern goes through IDecryptor, for both byte-array and string inputs.
            return ((IDecryptor)this._encryptionService).DecryptToByteArrayAsync(input);
        }

        public Task<byte[]> DecryptToByteArrayAsync(string input)
        {
            return ((IDecryptor)this._encryptionService).DecryptToByteArrayAsync(input);
        }


        public int GetCurrentEncryptionKeyVersion()
        {
            return this._encryptionService.GetCurrentEncryptionKeyVersion();
        }

        public string RotateKeyIfNeeded(string encryptedValue, Func<string> logMessage)
        {
            // The log message delegate is passed on unevaluated; whether and when it is invoked is
            // up to the inner service.
            return this._encryptionService.RotateKeyIfNeeded(encryptedValue, logMessage);
        }


        private string GetDebuggerName()
        {
            // With an id the name reads "OrganizationEncryptionService (OrganizationId: X)", where
            // X is the id's string form; without one it is just the class name.
            var organizationIdPart = (_organizationId != null) ? $" (OrganizationId: {_organizationId})" : "";

            return nameof(OrganizationEncryptionService) + organizationIdPart;
        }


        private IEncryptionService _encryptionService;

        private OrganizationId? _organizationId;

    }
}
