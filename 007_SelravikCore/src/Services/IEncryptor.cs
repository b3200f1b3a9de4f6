/*
 * Contract for encrypting strings, streams and byte arrays. Its methods either return the result
 * or write it into a target stream. It also reports the current encryption key version as an int.
 */
using System.IO;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public interface IEncryptor
{
    string EncryptToString(string input);
        
    Task<MemoryStream> EncryptToStreamAsync(Stream input);

    Task EncryptToStreamAsync(Stream input, Stream targetStream);
        
    Task<byte[]> EncryptToByteArrayAsync(byte[] cipherArray);

    Task<string> EncryptToStringAsync(byte[] cipherArray);

    int GetCurrentEncryptionKeyVersion();
}
