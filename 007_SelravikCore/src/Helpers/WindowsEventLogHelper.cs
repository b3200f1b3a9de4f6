/*
 * Writes a message, with an exception's text appended when one is given, to the Windows
 * Application event log under the given source, creating the source when missing. If checking or
 * creating the source is refused for security reasons, it falls back to the default source. Any
 * other failure is logged as a warning when a logger is given and rethrown otherwise.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Helpers
{
    public static class WindowsEventLogHelper
    {
        private const string DefaultEventLogSource = "Application Error";
        private const string EventLogName = "Application";
   
        public static void WriteToWindowsEventLog(string message, string eventLogSource, EventLogEntryType eventLogType, Exception exception = null, ILogger logger = null)
        {
            try
            {
                try
                {
                    // to write into the Windows Event Log, you need a Source (Application Error)
                    if (!EventLog.SourceExists(eventLogSource))
                    {
                        EventLog.CreateEventSource(eventLogSource, EventLogName);
                        logger?.LogInformation("Event source created: " + eventLogSource);
                    }
                }
                catch (System.Security.SecurityException securityEx)
                {
                    logger?.LogWarning(securityEx, $"cannot create the event source '{eventLogSource}' in the Windows event log '{EventLogName}'. Error: {securityEx.Message}");

                    // SourceExists can also throw SecurityException when some logs cannot be
                    // searched, so this fallback covers checking as well as creating.
                    eventLogSource = DefaultEventLogSource;
                }

                if (exception != null)
                    message += $"{Environment.NewLine}{Environment.NewLine}Exception{Environment.NewLine}{exception}";

                // The using declaration disposes the EventLog at the end of the try block, after
                // the entry is written.
                using var eventLog = new EventLog(EventLogName);

                eventLog.Source = eventLogSource;
                eventLog.WriteEntry(message, eventLogType, 1000);
            }
            catch (Exception ex)
            {
                if (logger == null)
                    throw;

                logger.LogWarning(ex, $"cannot write an entry to the Windows event log: {ex.Message}");
            }
        }
    }
}
