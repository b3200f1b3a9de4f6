/*
 * Writes a message at a level with an optional exception and format arguments, exposes which
 * levels are enabled, and names the current log file.
 */
using System.Runtime.CompilerServices;

namespace Selravik.Neon.Client.Core.Logger
{
    public interface ILogger
    {
        void Log(LogLevel logMessageType, System.Exception exception, string formattableMessage, params object[] formatArgs);
        bool IsTraceEnabled { get; }
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        string GetCurrentLogFileName();
    }
}
