/*
 * Shorthand methods for each log level, with and without an exception, all ending in ILogger.Log
 * with the matching LogLevel and a null exception when none is given.
 */
using System;

namespace Selravik.Neon.Client.Core.Logger;

public static class LoggerExtensions
{
    public static void Debug(this ILogger logger, string message, params object[] args)
    {
        logger.Log(LogLevel.Debug, null, message, args);
    }

    public static void Debug(this ILogger logger, Exception ex, string message, params object[] args)
    {
        logger.Log(LogLevel.Debug, ex, message, args);
    }

    public static void Info(this ILogger logger, string message, params object[] args)
    {
        logger.Log(LogLevel.Info, null, message, args);
    }

    public static void Info(this ILogger logger, Exception ex, string message, params object[] args)
    {
        logger.Log(LogLevel.Info, ex, message, args);
    }

    public static void Warning(this ILogger logger, string message, params object[] args)
    {
        logger.Log(LogLevel.Warning, null, message, args);
    }

    public static void Warning(this ILogger logger, Exception ex, string message, params object[] args)
    {
        logger.Log(LogLevel.Warning, ex, message, args);
    }

    public static void Error(this ILogger logger, string message, params object[] args)
    {
        // The null literal makes overload resolution pick the Exception overload below in its
        // normal form. The call therefore reaches Log with LogLevel.Error and no exception.
        logger.Error(null, message, args);
    }

    public static void Error(this ILogger logger, Exception ex, string message, params object[] args)
    {
        logger.Log(LogLevel.Error, ex, message, args);
    }

    public static void Fatal(this ILogger logger, string message, params object[] args)
    {
        // Routes the same way as Error: it resolves to the Exception overload with a null
        // exception and ends in Log with LogLevel.Fatal.
        logger.Fatal(null, message, args);
    }

    public static void Fatal(this ILogger logger, Exception ex, string message, params object[] args)
    {
        logger.Log(LogLevel.Fatal, ex, message, args);
    }
}
