using System;
using System.Security.Cryptography;
using System.Text;

namespace Selravik.Core.Services;

// Windows only
// Works well when the secret should not leave the device, key is not required, encryption is limited to the device
// Encryption = Backup protection. Not secure for in-memory cached data.
public class DeviceScopedEncryptionService : IDeviceScopedEncryptionService
{
    public string Encrypt(string input)
    {
        byte[] encryptedBytes = ProtectedData.Protect(
            Encoding.UTF8.GetBytes(input), null, DataProtectionScope.LocalMachine);
        return Convert.ToBase64String(encryptedBytes);
    }

    public string Decrypt(string cipherText)
    {
        byte[] encryptedBytes = Convert.FromBase64String(cipherText);
        byte[] decryptedBytes = ProtectedData.Unprotect(
            encryptedBytes, null, DataProtectionScope.LocalMachine);
        return Encoding.UTF8.GetString(decryptedBytes);
    }
}
