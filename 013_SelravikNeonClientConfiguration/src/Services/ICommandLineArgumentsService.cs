/*
 * Command-line queries used by the controller. The shown implementation parses the process
 * arguments again on each call and returns defaults when options are absent.
 */
using System.Drawing;
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services;

public interface ICommandLineArgumentsService
{
    void ApplyCommandLineOverridesToConfiguration(Models.Configuration configuration);

    bool IsSilentInstall();

    Rectangle? GetWindowBounds();

    CommandLineArguments ParseMsiExecArguments(string[] args);

    bool SkipStartArgonDevice();

    bool GetDoNotUpdateDevicesAfterSessionUnlock();

    bool GetDisplayProcessWindowOnChangesOnly();
}
