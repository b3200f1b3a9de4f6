using System;
using System.IO;
using System.Reflection;

namespace Selravik.Core.Contracts.Helpers;

public static class PathHelper
{
    public static string GetExecutingAssemblyDirectory()
    {
        // Location can be an empty string, for example for assemblies loaded from bytes, and
        // GetDirectoryName then fails.
        return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location ?? throw new InvalidOperationException("no location for executing assembly"));
    }

    /// <summary>
    /// Returns the folder of the first file named fileName found in startDirectory or a folder above it.
    /// </summary>
    public static string GetFullPathOfFileAbove(string fileName, string startDirectory)
    {
        for (var directory = new DirectoryInfo(startDirectory); directory != null; directory = directory.Parent)
        {
            if (File.Exists(Path.Combine(directory.FullName, fileName)))
            {
                return directory.FullName;
            }
        }
        throw new FileNotFoundException($"'{fileName}' not found in '{startDirectory}' or above.", fileName);
    }

    /// <summary>
    /// The full path of relativePath below basePath; a leading separator of relativePath is ignored.
    /// </summary>
    public static string GetFullPath(string basePath, string relativePath)
    {
        return Path.GetFullPath(Path.Combine(basePath, relativePath.TrimStart('/', '\\')));
    }
}
