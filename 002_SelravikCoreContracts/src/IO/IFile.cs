/*
 * Describes a file as a file name, a content type and a stream.
 */
using System.IO;

namespace Selravik.Core.Contracts.IO
{
    public interface IFile
    {
        string FileName { get; }
        string ContentType { get; }
        Stream Stream { get; }
    }
}
