namespace Selravik.Core.Services;

/// <summary>
/// Provides an abstraction over directory-related operations, enabling testability and separation of concerns.
/// </summary>
public interface IDirectoryService
{
    /// <summary>
    /// Determines whether the specified directory exists.
    /// </summary>
    /// <param name="path">The path to the directory to check.</param>
    /// <returns><c>true</c> if the directory exists; otherwise, <c>false</c>.</returns>
    bool DirectoryExists(string path);

    /// <summary>
    /// Determines whether the specified directory exists and is writable.
    /// </summary>
    /// <param name="path">The path to the directory to check.</param>
    /// <returns><c>true</c> if the directory exists and is writable; otherwise, <c>false</c>.</returns>
    bool DirectoryExistsAndIsWritable(string path);

    /// <summary>
    /// Creates a directory at the specified path if it does not already exist.
    /// </summary>
    /// <param name="path">The path where the directory should be created.</param>
    void CreateDirectory(string path);

    /// <summary>
    /// Removes the directory at the given path.
    /// </summary>
    void DeleteDirectory(string path);

    /// <summary>
    /// Returns files directly in the directory, not in subdirectories.
    /// </summary>
    string[] GetFiles(string path);

    /// <summary>
    /// Returns files from the directory and every nested subdirectory.
    /// </summary>
    string[] GetAllFilesFromDirectoryAndAllSubdirectories(string path);
}
