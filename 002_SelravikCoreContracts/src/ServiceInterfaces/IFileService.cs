/*
 * Wraps file-system work behind one interface: directory creation and deletion, text, byte and
 * JSON reads and writes, existence checks, creation and write timestamps, opening and copying
 * streams, copying and moving files, and the temp path. Only directory deletion and the
 * memory-stream copy are asynchronous.
 */
using System.IO;
using System.Threading.Tasks;

namespace Selravik.Core.Contracts.ServiceInterfaces
{
    public interface IFileService
    {
        void CreateDirectory(string path);

        void WriteAllText(string path, string contents);
        void WriteAllBytes(string path, byte[] contents);
        string ReadAllText(string path);

        void WriteJson(string path, object content);
        /// <summary>
        /// The caller chooses T as the type to read the JSON into, while WriteJson accepts any
        /// object.
        /// </summary>
        T ReadJson<T>(string path);

        void DeleteFile(string path);
        Task DeleteDirectoryIfExistsAsync(string path);

        bool FileExists(string path);

        void FileSetCreationTime(string path, System.DateTime creationTime);
        void FileSetLastWriteTime(string path, System.DateTime lastWriteTime);

        Stream OpenWrite(string path);
        Stream OpenRead(string path);

        /// <summary>
        /// These overloads take the System.IO FileMode, FileAccess and FileShare values, and the
        /// shorter one leaves the sharing mode to the implementation.
        /// </summary>
        Stream Open(string path, FileMode mode, FileAccess access, FileShare share);
        Stream Open(string path, FileMode mode, FileAccess access);

        void CopyStreamTo(Stream from, Stream to);

        void CopyFile(string sourceFilePath, string targetFilePath);

        void Move(string sourceFileName, string destFileName);

        void WriteStreamToFile(Stream inputStream, string inputFile);

        string GetTempPath();
        Task<MemoryStream> CopyToMemoryStreamAsync(string fileName);
    }
}
