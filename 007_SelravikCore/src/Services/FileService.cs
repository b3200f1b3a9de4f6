using System;
using System.IO;
using System.Threading.Tasks;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Services
{
    public class FileService : IFileService, Selravik.Core.Contracts.ServiceInterfaces.IFileService
    {
        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }

        public void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        public void WriteAllBytes(string path, byte[] contents)
        {
            File.WriteAllBytes(path, contents);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public void WriteJson(string path, object content)
        {
            File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(content, Newtonsoft.Json.Formatting.Indented));
        }

        public T ReadJson<T>(string path)
        {
            var data = File.ReadAllText(path);
            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(data);
            // JSON "null" or empty content yields null and is turned into an exception, so callers
            // never receive null.
            if (result == null)
            {
                throw new InvalidOperationException($"Deserializing file '{path}' to type '{typeof(T).Name}' failed.");
            }
            return result;
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public async Task DeleteDirectoryIfExistsAsync(string path)
        {
            // for Azure App Service to beginning of 2025, I had to add a retry and greatly increase wait times to have it
            // work successfully every time. I did not spot issue in debugger so it was a problem of timing 
            // of when file locks were released. Unsure if this is different in other runtime environments.
            await DeleteDirectoryIfExistsWithRetryAsync(path, 2);
        }

        public void DeleteDirectoryIfExists(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        public void DeleteFileIfExists(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public virtual bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void FileSetCreationTime(string path, DateTime creationTime)
        {
            File.SetCreationTime(path, creationTime);
        }

        public void FileSetLastWriteTime(string path, DateTime lastWriteTime)
        {
            File.SetLastWriteTime(path, lastWriteTime);
        }

        public Stream OpenWrite(string path)
        {
            return File.OpenWrite(path);
        }

        public Stream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public Stream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return File.Open(path, mode, access, share);
        }

        public Stream Open(string path, FileMode mode, FileAccess access)
        {
            return File.Open(path, mode, access);
        }

        public void CopyStreamTo(Stream from, Stream to)
        {
            from.CopyTo(to);
        }

        public void CopyFile(string sourceFilePath, string targetFilePath)
        {
            File.Copy(sourceFilePath, targetFilePath);
        }

        public void Move(string sourceFileName, string destFileName)
        {
            File.Move(sourceFileName, destFileName);
        }

        /// <summary>
        /// Writes an input stream to the file designated by inputFile.
        /// Rewinds the input stream if necessary.
        /// </summary>
        /// <param name="inputStream"></param>
        /// <param name="inputFile"></param>
        public void WriteStreamToFile(Stream inputStream, string inputFile)
        {
            // If it wasn't just encrypted, it may need to be rewound
            inputStream.Position = 0;
            // OpenWrite does not truncate, so the stream is cut to the written length afterwards
            // to drop any old tail bytes of a longer existing file.
            using (var dataStream = OpenWrite(inputFile))
            {
                CopyStreamTo(inputStream, dataStream);
                dataStream.SetLength(dataStream.Position);
            }
        }

        /// <summary>
        /// Retrieves file into a MemoryStream instance.
        /// The returned object is positioned at the beginning of the stream.
        /// </summary>
        /// <param name="fileName">File name to read into the input buffer</param>
        /// <returns>A memory stream instance containing the file contents</returns>
        public async Task<MemoryStream> CopyToMemoryStreamAsync(string fileName)
        {
            var memoryStream = new MemoryStream();
            using var file = Open(fileName, FileMode.Open, FileAccess.Read);
            await file.CopyToAsync(memoryStream);
            // Rewinds so callers can read the copied content without seeking first.
            memoryStream.Position = 0;
            return memoryStream;
        }

        public string GetTempPath()
        {
            return Path.GetTempPath();
        }


        private async Task DeleteDirectoryIfExistsWithRetryAsync(string path, int retryCount)
        {
            // A missing directory is a no-op, including on a retry after a partly successful
            // delete.
            if (Directory.Exists(path))
            {
                try
                {
                    // delete directory or throw if something is locked.
                    Directory.Delete(path, true);
                }
                catch (Exception ex) when ((ex is IOException || ex is UnauthorizedAccessException) && retryCount > 0)
                {
                    await Task.Delay(GetRetryDelay(retryCount));

                    await DeleteDirectoryIfExistsWithRetryAsync(path, retryCount - 1);
                }
            }
        }

        /// <summary>
        /// A smaller retryCount means a later attempt, so the delay grows: 300 ms for 1 and 800 ms
        /// for 0. Counts of 2 or more get 100 ms.
        /// </summary>
        private TimeSpan GetRetryDelay(int retryCount) => retryCount switch
        {
            0 => TimeSpan.FromMilliseconds(800),
            1 => TimeSpan.FromMilliseconds(300),
            _ => TimeSpan.FromMilliseconds(100),
        };
    }
}
