/*
 * Holds string constants shared by the contracts: an encryption key and IV pair and a client
 * identifier.
 */
namespace Selravik.Neon.Web.Contracts
{
    public class NeonConstants
    {
        public const string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
        public const string EncryptionIv = "ENCRYPTION_IV_PLACEHOLDER";

        public const string NeonClientId = "neon.client.application";
    }
}
