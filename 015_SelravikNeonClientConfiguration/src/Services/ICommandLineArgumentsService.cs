using System.Drawing;
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface ICommandLineArgumentsService
	{
		/// <summary>
		/// Replaces configuration values with those given on the command line.
		/// </summary>
		void ApplyCommandLineOverridesToConfiguration(Models.Configuration configuration);
		bool IsSilentInstall();
		/// <summary>
		/// Returns the window bounds given in the command line arguments or null, if at least one bound value is missing.
		/// </summary>
		Rectangle? GetWindowBounds();
		/// <summary>
		/// Parses raw arguments into the options model.
		/// </summary>
		CommandLineArguments ParseMsiExecArguments(string[] args);
	}
}
