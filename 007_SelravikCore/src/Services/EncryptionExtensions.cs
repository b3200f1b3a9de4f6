/*
 * Tells whether a plain value differs from the decryption of a stored encrypted one.
 */
namespace Selravik.Core.Services;
public static class EncryptionExtensions
{
    public static bool ValueHasChanged(this IEncryptionService encryptionService, string newDecryptedValue, string oldEncryptedValue) => encryptionService.DecryptToString(oldEncryptedValue) != newDecryptedValue;
}
