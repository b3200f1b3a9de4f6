/*
 * Severity levels in ascending order, spaced ten apart from Trace upward.
 */
namespace Selravik.Neon.Client.Core.Logger
{
    public enum LogLevel
    {
        Trace = 0,
        Debug = 10,
        Info = 20,
        Warning = 30,
        Error = 40,
        Fatal = 50,
    }
}
