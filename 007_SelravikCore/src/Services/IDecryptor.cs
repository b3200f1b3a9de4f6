/*
 * Contract for decrypting a string, a stream or a byte array. The stream overload writes the
 * plaintext into a target stream that the caller supplies.
 */
using System.IO;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public interface IDecryptor
{
    string DecryptToString(string cipherText);

    Task DecryptToStreamAsync(Stream cipherStream, Stream targetStream);

    Task<byte[]> DecryptToByteArrayAsync(byte[] input);

    Task<byte[]> DecryptToByteArrayAsync(string input);
}
