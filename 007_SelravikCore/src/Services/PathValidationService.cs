using System;
using Microsoft.Extensions.Logging;
using System.IO;

namespace Selravik.Core.Services
{
    public class PathValidationService : IPathValidationService
    {
        public PathValidationService(ILogger<PathValidationService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Validates if the given file exists and is readable.
        /// </summary>
        /// <param name="filePath">The file to validate.</param>
        public bool FileExistsAndIsReadable(string? filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            // The user is logged because readability depends on the account the process runs as.
            _logger.LogDebug("Check if file path is valid and readable for user '{0}\\{1}'. '{2}'.", Environment.UserDomainName, Environment.UserName, filePath);

            try
            {
                // A root path gives a null directory name, which makes DirectoryInfo throw; the
                // catch below turns that into false.
                var dirName = Path.GetDirectoryName(filePath);
                if (!DirectoryExists(dirName))
                {
                    _logger.LogDebug("directory does not exist: '{0}'", dirName);
                    return false;
                }

                if (!File.Exists(filePath))
                {
                    _logger.LogDebug("file does not exist: '{0}'", filePath);
                    return false;
                }

                return IsFileReadable(filePath);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the path; the path already appears in
                // the earlier debug entry.
                _logger.LogDebug("Failed to validate file path '{0}'.", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Validates if the given directory exists and is accessible/writable.
        /// </summary>
        /// <param name="directoryPath">The directory to validate.</param>
        public bool DirectoryExistsAndIsWritable(string? directoryPath)
        {
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                return false;
            }

            _logger.LogDebug("Check if directory path is valid and writable for user '{0}\\{1}'. '{2}'.", Environment.UserDomainName, Environment.UserName, directoryPath);

            try
            {
                if (!DirectoryExists(directoryPath))
                {
                    _logger.LogDebug("directory does not exist: '{0}'", directoryPath);
                    return false;
                }

                return IsDirectoryWritable(directoryPath);
            }
            catch (Exception ex)
            {
                _logger.LogDebug("Failed to validate directory path '{0}'.", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Virtual and internal so file system checks can be replaced in tests.
        /// </summary>
        internal virtual bool DirectoryExists(string directoryPath)
        {
            var dirInfo = new DirectoryInfo(directoryPath);

            // For UNC paths, check first if the segment exists and then the directory path.
            if (IsUncPath(directoryPath) && !HasAdditionalSegments(directoryPath))
            {
                return false;
            }

            return dirInfo.Exists;
        }

        /// <summary>
        /// Checks if the specified path is formed with a UNC name.
        /// </summary>
        /// <param name="path">The path to check to determine if it is a UNC path.</param>
        private static bool IsUncPath(string path)
        {
            return Uri.TryCreate(path, UriKind.Absolute, out Uri? uri) && uri.IsUnc;
        }

        /// <summary>
        /// Checks if the specified path has additional segments in a UNC path. 
        /// e.g. \\network\path vs \\network
        /// </summary>
        /// <param name="path">The path to check to determine if it has more segments.</param>
        private static bool HasAdditionalSegments(string path)
        {
            return Uri.TryCreate(path, UriKind.Absolute, out Uri? uri) && uri.Segments.Length > 1;
        }

        private bool IsDirectoryWritable(string directoryPath)
        {
            // A random name avoids colliding with an existing file in the directory.
            var filePath = Path.Combine(directoryPath, Path.GetRandomFileName());

            try
            {
                // DeleteOnClose removes the probe file when the handle is disposed, so the check
                // leaves nothing behind.
                using (var stream = File.Create(filePath, 1, FileOptions.DeleteOnClose))
                { }

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogDebug("cannot create file '{0}': {1} {2}", filePath, ex.GetType().Name, ex.Message);
                return false;
            }
        }

        private bool IsFileReadable(string filePath)
        {
            try
            {
                // Opening and closing at once checks read permission without reading any data.
                using (var stream = File.OpenRead(filePath))
                { }

                return true;
            }
            catch (Exception ex)
            {
                _logger.LogDebug("cannot read file '{0}': {1} {2}", filePath, ex.GetType().Name, ex.Message);
                return false;
            }
        }

        private ILogger<PathValidationService> _logger;
    }
}
