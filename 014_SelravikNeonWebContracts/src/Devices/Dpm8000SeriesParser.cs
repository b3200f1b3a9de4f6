/*
 * Reads a firmware header buffer: it checks for the ASCII "Version:" tag at offset 20 and formats
 * the two-character major and minor fields at offsets 28 and 30.
 */
using System.Linq;
using System.Text;

namespace Selravik.Neon.Web.Contracts.Devices
{
    public static class Dpm8000SeriesParser
    {
        public static string GetFirmwareVersion(byte[] buffer)
        {
            var version = Encoding.UTF8.GetString(buffer.Skip(28).Take(2).ToArray());
            var sub = Encoding.UTF8.GetString(buffer.Skip(30).Take(2).ToArray());

            // Digits "01" and "07" give "1.007"; any non-digit field makes int.Parse throw
            // FormatException.
            return $"{int.Parse(version)}.{int.Parse(sub):000}";
        }

        public static bool HasVersionTag(byte[] buffer)
        {
            return Encoding.UTF8.GetBytes("Version:").SequenceEqual(buffer.Skip(20).Take(8));
        }
    }
}
