/*
 * Binds command-line arguments to typed options through the CommandLine parser. Every option is
 * optional, and a bool option is true only when its switch is present. The four window-position
 * values feed WindowBounds, which turns edge coordinates into a rectangle only when all four are
 * given. CommandLineArgumentsService builds an instance for each query and reads these properties
 * from it.
 */
using System.Drawing;
using CommandLine;

namespace Selravik.Neon.Client.Configuration.Models
{
    public class CommandLineArguments
    {
        #region arguments
        [Option("configuration-file", Required = false, HelpText = "Configuration File to be processed. Default = Selravik.Neon.Client.exe.config in same directory")]
        public string ConfigurationFile { get; set; }

        [Option("backup-configuration-file", Required = false, HelpText = "Backup of configuration file. Values are taken over from this file.")]
        public string BackupConfigurationFile { get; set; }

        [Option("locale", Required = false, HelpText = "Locale of the setup UI")]
        public string Locale { get; set; }

        [Option("silent", Required = false, HelpText = "silent install (no UI)")]
        public bool IsSilent { get; set; }

        [Option("skipstartargondevice", Required = false, HelpText = "skips automatic start of Selravik Argon® Device after installation")]
        public bool SkipStartArgonDevice { get; set; }

        /// <summary>
        /// Nullable, so an absent option stays null rather than 0; this lets HasWindowPositions
        /// tell a missing edge from a zero coordinate.
        /// </summary>
        [Option("window-position-top", Required = false, HelpText = "window position (top)")]
        public int? WindowPositionTop { get; set; }

        [Option("window-position-left", Required = false, HelpText = "window position (left)")]
        public int? WindowPositionLeft { get; set; }

        [Option("window-position-right", Required = false, HelpText = "window position (right)")]
        public int? WindowPositionRight { get; set; }

        [Option("window-position-bottom", Required = false, HelpText = "window position (bottom)")]
        public int? WindowPositionBottom { get; set; }

        [Option("display-process-window-on-changes-only", Required = false, HelpText = "only shows process window when changes are available")]
        public bool DisplayProcessWindowOnChangesOnly { get; set; }

        [Option("do-not-update-devices-after-session-unlock", Required = false, HelpText = "do not update already connected devices after a session unlock")]
        public bool DoNotUpdateDevicesAfterSessionUnlock { get; set; }

        /// <summary>
        /// If any one edge is missing this is false, and the partial positions are ignored rather
        /// than filled in with defaults.
        /// </summary>
        private bool HasWindowPositions => 
            (WindowPositionBottom != null) && (WindowPositionLeft != null) && (WindowPositionRight != null) && (WindowPositionTop != null);
        #endregion

        #region derived properties
        public Rectangle? WindowBounds
        {
            get
            {
                if (!HasWindowPositions)
                {
                    return null;
                }

                // Width and height are the differences between opposite edges. Left 100, top 50,
                // right 900 and bottom 650 give a rectangle at (100, 50) sized 800 by 600.
                return new Rectangle(
                    WindowPositionLeft.Value,
                    WindowPositionTop.Value, 
                    WindowPositionRight.Value - WindowPositionLeft.Value,
                    WindowPositionBottom.Value - WindowPositionTop.Value);
            }
        }

        public string ServerUrlOverride { get; set; }
        public string ApiKeyOverride { get; set; }
        public string CultureOverride { get; set; }
        #endregion
    }
}
