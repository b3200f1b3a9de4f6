/*
 * Declares zip archive creation from file models: several files together, or one file behind a
 * password.
 */
using Selravik.Core.Contracts.Models;

namespace Selravik.Core.Services
{
    public interface IZipService
    {
        ZipFileModel CreateZipArchive(FileModel[] files, string outputFileName);

        ZipFileModel CreatePasswordProtectedZipArchive(FileModel file, string outputFileName, string password);
    }
}
