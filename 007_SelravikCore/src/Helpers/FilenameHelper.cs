using System.IO;

namespace Selravik.Core.Helpers
{
    public static class FilenameHelper
    {
        /// <summary>
        /// The full path of fileName in directory; when taken, "name (1).ext", "name (2).ext", … is used.
        /// </summary>
        public static string GetUniqueFilename(string directory, string fileName)
        {
            var path = Path.Combine(directory, fileName);
            var name = Path.GetFileNameWithoutExtension(fileName);
            var extension = Path.GetExtension(fileName);
            for (int i = 1; File.Exists(path) || Directory.Exists(path); i++)
            {
                path = Path.Combine(directory, $"{name} ({i}){extension}");
            }
            return path;
        }
    }
}
