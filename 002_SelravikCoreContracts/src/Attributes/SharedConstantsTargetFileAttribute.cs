/*
 * An attribute, allowed several times on one class or enum, that pairs a relative file path with a
 * SharedConstantsEnumType defaulting to Int.
 */
using System;
using System.IO;
using Selravik.Core.Contracts.Helpers;

namespace Selravik.Core.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = true)]
    public class SharedConstantsTargetFileAttribute : Attribute
    {
        string FilePath;

        public SharedConstantsTargetFileAttribute(string filePath, SharedConstantsEnumType enumType = SharedConstantsEnumType.Int)
        {
            this.FilePath = filePath;
            this.EnumType = enumType;
        }

        public SharedConstantsEnumType EnumType { get; }

        public string GetFilePath()
        {
            // The base comes from PathHelper searching for git-root.txt from the current working
            // directory, so the combined path depends on where the process runs.
            string gitRootPath = PathHelper.GetFullPathOfFileAbove("git-root.txt", Directory.GetCurrentDirectory());
            return Path.Combine(gitRootPath, FilePath);
        }
    }
}
