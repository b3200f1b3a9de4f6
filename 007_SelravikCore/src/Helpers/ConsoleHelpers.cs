using System;
using System.Text;
using Selravik.Core;

namespace Selravik.Core.Helpers;

public static class ConsoleHelpers
{
    /// <summary>
    /// Does nothing.
    /// </summary>
    public static void ClearConsoleOnPressingQInDebugBuild()
    {
    }

    public static void WriteToDeveloperConsole(string text)
    {
        // The color is reset after writing so later output is not tinted.
        Console.ForegroundColor = ConsoleColor.Magenta;
        Console.WriteLine(text);
        Console.ResetColor();
    }

    /// <summary>
    /// Sets console encoding to UTF-8. This is required for correct output of some characters (notably can be tested with characters like eastern euro).
    /// If output is redirected (to a file or to a pipe, for example), this method does nothing.
    /// </summary>
    public static void EnableUtf8Encoding()
    {
        // Setting the encoding when output is redirected would change the bytes written to the
        // file or pipe.
        if (Console.IsOutputRedirected) return;
        Console.OutputEncoding = Encoding.UTF8;
    }
}
