/*
 * Wraps System.IO.Directory so that directory access can be injected. Only the writability check
 * adds logic of its own.
 */
using System.IO;

namespace Selravik.Core.Services;

public class DirectoryService : IDirectoryService
{
    public bool DirectoryExists(string path)
    {
        return System.IO.Directory.Exists(path);
    }

    public bool DirectoryExistsAndIsWritable(string path)
    {
        if (!System.IO.Directory.Exists(path))
        {
            return false;
        }

        try
        {
            // Tests writability by creating a randomly named file with a one-byte buffer, which is
            // deleted on close. Any exception, such as denied access, turns into false.
            using (File.Create(Path.Combine(path, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
            {
                // Do nothing
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    public void CreateDirectory(string path)
    {
        System.IO.Directory.CreateDirectory(path);
    }

    public void DeleteDirectory(string path)
    {
        // Deletes recursively, including every file and subdirectory.
        System.IO.Directory.Delete(path, true);
    }

    public string[] GetFiles(string path)
    {
        return System.IO.Directory.GetFiles(path);
    }

    public string[] GetAllFilesFromDirectoryAndAllSubdirectories(string path)
    {
        return System.IO.Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
    }
}
