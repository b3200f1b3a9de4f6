/*
 * Adds logging shortcuts on Microsoft.Extensions.Logging loggers: conditional information and
 * warning calls, a startup record sent both to the logger and to the Windows event log, and name =
 * value parameter blocks written at debug level. The sensitive variant builds the same block but
 * passes it to the privacy logger's sensitive debug method together with a message. A separate
 * helper reads NLog's active configuration to find the current log file name.
 */
using Selravik.Core.Helpers;
using System;
using System.Diagnostics;
using System.Text;
using Microsoft.Extensions.Logging;
using Selravik.Core.Services;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Linq;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace Selravik.Core.Extensions
{
    public static class LoggerExtensions
    {
        public static void ConditionalLogInformation(this ILogger logger, bool condition, string message)
        {
            if (condition)
                logger.LogInformation(message);
        }

        public static void ConditionalLogWarning(this ILogger logger, bool condition, string message)
        {
            if (condition)
                logger.LogWarning(message);
        }

        /// <summary>
        /// Gets the process info text from AppInfoHelper, lets the optional callback rewrite it,
        /// then writes the final text to the logger and, through WindowsEventLogHelper, to the
        /// event log under the given source.
        /// </summary>
        public static void LogApplicationStartup<T>(this ILogger<T> logger, string eventLogSource, string applicationName = null, Func<string, string> appStartInfoCustomize = null)
        {
            var appStartInfo = AppInfoHelper.GetAppProcessInfo(applicationName);

            if (appStartInfoCustomize != null)
                appStartInfo = appStartInfoCustomize(appStartInfo);

            logger.LogInformation(appStartInfo);

            WindowsEventLogHelper.WriteToWindowsEventLog(appStartInfo, eventLogSource, EventLogEntryType.Information, null, logger);
        }

        public static void LogParameterBlock<T>(this ILogger<T> logger, params (string parameter, object value)[] parameters)
        {
            logger.LogDebug(CreateParametersLogBlock(parameters));
        }

        public static void LogSensitiveParameterBlock<T>(this IPrivacyLogger<T> logger, string message, params (string parameter, object value)[] parameters)
        {
            logger.LogSensitiveDebug(message, CreateParametersLogBlock(parameters));
        }

        private static string CreateParametersLogBlock(this (string parameter, object value)[] parameters)
        {
            var stringBuilder = new StringBuilder();

            foreach ((string parameter, object value) in parameters)
            {
                // Each pair becomes one line, e.g. ("Id", 5) gives "Id = 5" followed by a newline;
                // a null value leaves nothing after the equals sign.
                stringBuilder.AppendLine($"{parameter} = {value}");
            }


            return stringBuilder.ToString();
        }

        /// <summary>
        /// Tries to determine the current log file name, if file logging is active.
        /// </summary>
        /// <returns>LogFile name if file logging is active, otherwise <see cref="null"/>.</returns>
        public static string GetCurrentLogFileName()
        {
            // Returns null when NLog has no configuration or no file target renders a non-blank
            // name; otherwise returns the first non-blank name, rendered against an empty log
            // event, so layout parts that need event data have none to use.
            return LogManager.Configuration?
                .AllTargets
                .OfType<FileTarget>()
                .Select(x => x.FileName.Render(LogEventInfo.CreateNullEvent()))
                .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
        }
    }
}
