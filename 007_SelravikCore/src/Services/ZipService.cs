/*
 * Builds zip archives in memory and reads them back into file models. CreateZipArchive packs many
 * files with System.IO.Compression. CreatePasswordProtectedZipArchive packs one file with
 * SharpZipLib and AES-256 encryption. ExtractZipFile unpacks every entry. All data stays in byte
 * arrays, so archive size is bounded by available memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using Selravik.Core.Contracts;
using Selravik.Core.Contracts.Models;

namespace Selravik.Core.Services
{
    public class ZipService : IZipService
    {

        public ZipFileModel CreateZipArchive( FileModel[] files, string outputFileName)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The archive must be disposed before the bytes are read, because disposal writes
                // the central directory; ToArray after the inner using therefore sees a complete
                // zip.
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create))
                {
                    foreach (var file in files)
                    {
                        // Entry names are taken as given and duplicates are not rejected; an empty
                        // files array yields a valid empty archive.
                        var entry = archive.CreateEntry(file.FileName);
                        using (var ms = new MemoryStream(file.FileData))
                        {
                            using (var entryStream = entry.Open())
                            {
                                ms.CopyTo(entryStream);
                            }
                        }
                    }
                }
                // MemoryStream.ToArray still works even though disposing the archive closed the
                // stream.
                return new ZipFileModel(outputFileName, memoryStream.ToArray());
            }
        }

        public ZipFileModel CreatePasswordProtectedZipArchive(FileModel file, string outputFileName, string password)
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var zipStream = new ZipOutputStream(memoryStream))
                {
                    // 9 is SharpZipLib's highest compression level.
                    zipStream.SetLevel(9);
                    zipStream.Password = password;

                    // AESKeySize 256 selects AES-256 encryption with the password rather than the
                    // older ZipCrypto scheme.
                    var zipEntry = new ZipEntry(file.FileName)
                    {
                        AESKeySize = 256
                    };

                    zipStream.PutNextEntry(zipEntry);

                    using (var ms = new MemoryStream(file.FileData))
                    {
                        ms.CopyTo(zipStream);
                        zipStream.CloseEntry();
                        // This stops the ZipOutputStream's disposal from closing memoryStream;
                        // that disposal still finishes the archive before ToArray runs.
                        zipStream.IsStreamOwner = false;
                    }
                }

                return new ZipFileModel(outputFileName, memoryStream.ToArray());
            }
        }

        internal List<FileModel> ExtractZipFile(ZipFileModel zipFileModel)
        {
            var files = new List<FileModel>();
            using (var memoryStream = new MemoryStream(zipFileModel.FileData))
            {
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
                {
                    foreach (var entry in archive.Entries)
                    {
                        using (var entryStream = entry.Open())
                        {
                            using (var ms = new MemoryStream())
                            {
                                entryStream.CopyTo(ms);
                                var fileData = ms.ToArray();
                                // entry.Name is only the last path segment, so folders are
                                // flattened, same-named files from different folders both appear,
                                // and a directory entry gives an empty name with no data.
                                var fileModel = new FileModel(entry.Name, fileData);
                                files.Add(fileModel);
                            }
                        }
                    }
                    return files;
                }
            }
        }
    }
}
