/*
 * Holds the five settings the configuration tool edits. They are read from and written to the
 * appSettings section and compared to detect unsaved changes.
 */
namespace Selravik.Neon.Client.Configuration.Models
{
    public class Configuration
    {
        public string? ServerUrl { get; set; } = null;

        public string? ApiKey { get; set; } = null;

        public string? Culture { get; set; } = null;
        
        public bool DisplayProcessWindowOnChangesOnly { get; set; }

        public bool DoNotUpdateDevicesAfterSessionUnlock { get; set; }

        /// <summary>
        /// Compares all five fields, using ordinal string equality for the strings, so a null value
        /// and an empty string count as different.
        /// </summary>
        public bool IsEqualTo(Configuration other)
        {
            return (other.ApiKey == ApiKey && 
                other.ServerUrl == ServerUrl && 
                Culture == other.Culture &&
                DisplayProcessWindowOnChangesOnly == other.DisplayProcessWindowOnChangesOnly &&
                DoNotUpdateDevicesAfterSessionUnlock == other.DoNotUpdateDevicesAfterSessionUnlock);
        }
    }
}
