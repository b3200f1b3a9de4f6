using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Selravik.Core.Helpers
{
    public class VersionHelper : IVersionHelper
    {
        public string GetFullProductInformation()
        {
            return GetProductNameAndLegalCopyright() + " | " + GetProductVersion();
        }


        public string GetProductNameAndLegalCopyright()
        {
            var fileVersionInfo = GetFileVersionInfo();
            return fileVersionInfo?.ProductName + " | " + fileVersionInfo?.LegalCopyright;
        }

        public string GetProductVersion()
        {
            var fileVersionInfo = GetFileVersionInfo();
            if (fileVersionInfo == null)
              return "";
            // Strips a " CommitId: ..." segment so it shows up neither in display nor in build
            // output.
            return Regex.Replace(fileVersionInfo.ProductVersion, " CommitId: [a-zA-Z0-9_<>]+", ""); ;
        }

        public string GetDisplayVersion()
        {
            var version = GetProductVersion();
            int index = version.IndexOf(' ');

            if (index < 0)
                return version;

            // Keeps the text up to the first space, e.g. "2.1.0 (345)" gives "2.1.0";
            // GetBuildVersion takes the part in parentheses, here "345".
            return version.Substring(0, index);
        }

        public string GetBuildVersion()
        {
            var version = GetProductVersion();
            Match match = Regex.Match(version, @"\(([^)]+)\)");

            if (!match.Success)
                return "";

            return match.Groups[1].Value;
        }

        private FileVersionInfo GetFileVersionInfo()
        {
            var fileLocation = Assembly.GetEntryAssembly().Location;
            
            if (string.IsNullOrEmpty(fileLocation))
                return null;

            return FileVersionInfo.GetVersionInfo(fileLocation);
        }

        public string GetCopyrightYear()
        {
            var fileLocation = Assembly.GetEntryAssembly().Location;

            if (!string.IsNullOrEmpty(fileLocation))
            {
                var fileVersionInfo = FileVersionInfo.GetVersionInfo(fileLocation);
                // Builds the year from the file minor version padded to two digits, e.g. minor 7
                // gives "2007".
                return $"20{fileVersionInfo.FileMinorPart:00}";
            }

            return null;
        }
    }
}
