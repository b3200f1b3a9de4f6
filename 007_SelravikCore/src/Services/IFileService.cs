/*
 * Declares, as one interface, the file and directory operations callers need: creating
 * directories, reading and writing text and JSON, deleting, setting timestamps, opening and
 * copying streams, and copying files, each addressed by a string path.
 */
using System;
using System.IO;

namespace Selravik.Core.Services
{
    public interface IFileService
    {
        // Directory methods
        void CreateDirectory(string path);

        // File reading and writing methods
        void WriteAllText(string path, string contents);
        string ReadAllText(string path);
        void WriteJson(string path, object content);
        /// <summary>
        /// The result type is nullable, so a caller of ReadJson has to handle a null result.
        /// </summary>
        T? ReadJson<T>(string path);

        // File deletion methods
        void DeleteFile(string path);
        void DeleteDirectoryIfExists(string path);
        void DeleteFileIfExists(string path);

        // File property methods
        bool FileExists(string path);
        void FileSetCreationTime(string path, DateTime creationTime);
        void FileSetLastWriteTime(string path, DateTime lastWriteTime);

        // File streaming methods
        Stream OpenWrite(string path);
        Stream OpenRead(string path);
        Stream Open(string path, FileMode mode, FileAccess access,
            FileShare share);
        Stream Open(string path, FileMode mode, FileAccess access);
        void CopyStreamTo(Stream from, Stream to);

        // File operations
        void CopyFile(string sourceFilePath, string targetFilePath);
    }
}
