using System;
using System.IO;

namespace Selravik.Neon.Client.Core.Util
{
    public static class PathHelpers
    {
        /// <summary>
        /// Returns the Selravik\Neon folder under local app data and creates it on first use.
        /// </summary>
        public static string CreateAndGetLocalAppDataPath()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Selravik\Neon";
            if (! Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
    }
}
