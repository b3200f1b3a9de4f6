/*
 * Fills an array of the requested size from the cryptographic random generator, and reads a stream
 * fully into a byte array.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers;

public static class ByteArrayHelper
{
    public static byte[] GetRandomByteArray(int size)
    {
        using var random = RandomNumberGenerator.Create();
        var bytes = new byte[size];
        random.GetBytes(bytes);
        return bytes;
    }


    public static async Task<byte[]> ToByteArrayAsync(this Stream input)
    {
        // ToArray returns the whole buffer regardless of Position, while other streams are copied
        // only from their current position onward.
        if (input is MemoryStream memoryStream) return memoryStream.ToArray();
        var outputStream = new MemoryStream();
        await input.CopyToAsync(outputStream);
        return outputStream.ToArray();
    }
}
