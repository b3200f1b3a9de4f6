/*
 * Parses the process command line into CommandLineArguments and exposes single values from it.
 * Every public query calls Environment.GetCommandLineArgs and parses again, so nothing is cached.
 * ApplyCommandLineOverridesToConfiguration lays those values over a configuration read from the
 * file.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommandLine;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services;

public class CommandLineArgumentsService : ICommandLineArgumentsService
{
    /// <summary>
    /// Only non-empty strings and flags that are true override. An absent switch never turns a flag
    /// that is true in the file back to false.
    /// </summary>
    public void ApplyCommandLineOverridesToConfiguration(Models.Configuration configuration)
    {
        var arguments = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(arguments);

        if (!string.IsNullOrEmpty(argumentsModel.ServerUrlOverride))
        {
            configuration.ServerUrl = argumentsModel.ServerUrlOverride;
        }
        if (!string.IsNullOrEmpty(argumentsModel.ApiKeyOverride))
        {
            configuration.ApiKey = argumentsModel.ApiKeyOverride;
        }
        if (argumentsModel.DisplayProcessWindowOnChangesOnly)
        {
            configuration.DisplayProcessWindowOnChangesOnly = argumentsModel.DisplayProcessWindowOnChangesOnly;
        }
        if (argumentsModel.DoNotUpdateDevicesAfterSessionUnlock)
        {
            configuration.DoNotUpdateDevicesAfterSessionUnlock = argumentsModel.DoNotUpdateDevicesAfterSessionUnlock;
        }
    }

    public bool IsSilentInstall()
    {
        var args = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(args);
        return argumentsModel.IsSilent;
    }

    public Rectangle? GetWindowBounds()
    {
        var args = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(args);
        return argumentsModel.WindowBounds;
    }

    /// <summary>
    /// Never returns null. When args is empty or parsing fails, WithParsed is not called and a
    /// default instance with every option unset is returned.
    /// </summary>
    public CommandLineArguments ParseMsiExecArguments(string[] args)
    {
        string[] command;
        CommandLineArguments argumentsModel = null;

        var parser = new Parser(with =>
        {
            // from https://stackoverflow.com/questions/24250680/how-can-i-use-the-new-commandline-library-to-parse-a-collection-of-simple-string
            with.IgnoreUnknownArguments = true;
            // Unknown arguments are ignored, so foreign switches mixed into the command line do
            // not fail the parse. With this setting off, "--" is not treated as the end of the
            // options.
            with.EnableDashDash = false;
            with.CaseInsensitiveEnumValues = true;
        });

        if (args.Length > 0)
        {
            // GetCommandLineArgs puts the executable path first, so it is skipped: ["client.exe",
            // "--silent"] parses only "--silent".
            command = args.Skip(1).ToArray();
            parser.ParseArguments<CommandLineArguments>(command).WithParsed(parsed =>
            {
                argumentsModel = parsed;
            });
        }

        if (argumentsModel == null)
        {
            argumentsModel = new CommandLineArguments();
        }
        return argumentsModel;
    }

    public bool SkipStartArgonDevice()
    {
        var arguments = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(arguments);
        return argumentsModel.SkipStartArgonDevice;
    }


    public bool GetDoNotUpdateDevicesAfterSessionUnlock()
    {
        var arguments = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(arguments);
        return argumentsModel.DoNotUpdateDevicesAfterSessionUnlock;
    }

    public bool GetDisplayProcessWindowOnChangesOnly()
    {
        var arguments = Environment.GetCommandLineArgs();
        var argumentsModel = ParseMsiExecArguments(arguments);
        return argumentsModel.DisplayProcessWindowOnChangesOnly;
    }
}
