namespace Selravik.Core.Services;

/// <summary>
/// Provides methods for validating file system paths.
/// </summary>
public interface IPathValidationService
{
    /// <summary>
    /// Checks whether a specified file exists and is readable.
    /// </summary>
    /// <param name="filePath">The path to the file to check.</param>
    /// <returns><c>true</c> if the file exists and is readable; otherwise, <c>false</c>.</returns>
    public bool FileExistsAndIsReadable(string filePath);

    /// <summary>
    /// Checks whether a specified directory exists and is writable.
    /// </summary>
    /// <param name="directoryPath">The path to the directory to check.</param>
    /// <returns><c>true</c> if the directory exists and is writable; otherwise, <c>false</c>.</returns>
    public bool DirectoryExistsAndIsWritable(string directoryPath);
}
