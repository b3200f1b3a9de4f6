/*
 * Holds the setup program's command-line options, which the CommandLine library binds by their
 * Option names, plus override values. Four optional edge coordinates are combined into a window
 * rectangle only when all four are present.
 */
using System.Drawing;
using CommandLine;

namespace Selravik.Neon.Client.Configuration.Models
{
	public class CommandLineArguments
	{
		[Option("configuration-file", Required = false, HelpText = "Configuration File to be processed. Default = Selravik.Neon.Client.exe.config in same directory")]
		public string ConfigurationFile { get; set; }
		[Option("backup-configuration-file", Required = false, HelpText = "Backup of configuration file. Values are taken over from this file.")]
		public string BackupConfigurationFile { get; set; }
		[Option("locale", Required = false, HelpText = "Locale of the setup UI")]
		public string Locale { get; set; }
		[Option("silent", Required = false, HelpText = "silent install (no UI)")]
		public bool IsSilent { get; set; }
		[Option("window-position-top", Required = false, HelpText = "window position (top)")]
		public int? WindowPositionTop { get; set; }
		[Option("window-position-left", Required = false, HelpText = "window position (left)")]
		public int? WindowPositionLeft { get; set; }
		[Option("window-position-right", Required = false, HelpText = "window position (right)")]
		public int? WindowPositionRight { get; set; }
		[Option("window-position-bottom", Required = false, HelpText = "window position (bottom)")]
		public int? WindowPositionBottom { get; set; }

		/// <summary>
		/// True only when all four edges were given; if any one is missing, WindowBounds is null.
		/// </summary>
		private bool HasWindowPositions =>
			WindowPositionBottom.HasValue &&
			WindowPositionLeft.HasValue &&
			WindowPositionRight.HasValue &&
			WindowPositionTop.HasValue;
		public Rectangle? WindowBounds
		{
			get
			{
				// Width is right minus left and height is bottom minus top; for example, left 100,
				// right 500, top 50 and bottom 350 give a rectangle at (100, 50) of size 400 by
				// 300.
				return HasWindowPositions 
					? new Rectangle {X = WindowPositionLeft.Value, Y = WindowPositionTop.Value, Width = WindowPositionRight.Value - WindowPositionLeft.Value, Height = WindowPositionBottom.Value - WindowPositionTop.Value} 
					: (Rectangle?) null;
			}
		}
		
		/// <summary>
		/// These three overrides have no Option attribute, so the parser does not fill them.
		/// </summary>
		public string ServerUrlOverride { get; set; }
		public string ApiKeyOverride { get; set; }
		public string CultureOverride { get; set; }
	}
}
