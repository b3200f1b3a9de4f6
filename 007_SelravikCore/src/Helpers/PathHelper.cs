using System;
using System.IO;
using System.Reflection;

namespace Selravik.Core.Helpers
{
    public static class PathHelper
    {
        public static string GetExecutingAssemblyDirectory()
        {
            // Location can be an empty string, for example for assemblies loaded from bytes, and
            // GetDirectoryName then fails.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location ?? throw new InvalidOperationException("no location for executing assembly"));
        }
    }
}
