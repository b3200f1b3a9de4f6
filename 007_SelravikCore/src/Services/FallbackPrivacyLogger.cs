/*
 * Adapts a plain ILogger<T> to the privacy logger contract. Standard Log, IsEnabled and BeginScope
 * calls pass straight through. Every LogSensitive* method writes only the plain message plus a
 * fixed mask, so the sensitive text is never handed to the inner logger. Each LogSensitive*
 * overload maps to the matching level on the inner logger and shares one formatting helper.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Selravik.Core.Services
{
    /// <summary>
    /// Replaces sensitive messages with a mask. Used as replacement when no privacy logger is registered with a service.
    /// </summary>
    public class FallbackPrivacyLogger<T> : IPrivacyLogger<T>
    {
        /// <summary>
        /// Inner logger that receives all output, both the pass-through calls and the masked
        /// entries.
        /// </summary>
        private readonly ILogger<T> _logger;

        public FallbackPrivacyLogger(ILogger<T> logger)
        {
            _logger = logger;
        }

        //
        // Summary:
        //     Writes a log entry.
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            _logger.Log(logLevel, eventId, state, exception, formatter);
        }

        //
        // Summary:
        //     Checks if the given logLevel is enabled.
        public bool IsEnabled(LogLevel logLevel)
        {
            return _logger.IsEnabled(logLevel);
        }

        //
        // Summary:
        //     Begins a logical operation scope.
        public IDisposable BeginScope<TState>(TState state) where TState : notnull
        {
            return _logger.BeginScope(state);
        }

        /// <summary>
        /// The sensitive argument only decides whether the mask appears; its content is dropped.
        /// </summary>
        public void LogSensitiveTrace(string message, string sensitiveMessage)
        {
            _logger.LogTrace(GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveDebug(string message, string sensitiveMessage)
        {
            _logger.LogDebug(GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveInformation(string message, string sensitiveMessage)
        {
            _logger.LogInformation(GetMessage(message, sensitiveMessage));
        }

        /// <summary>
        /// The exception goes to the inner logger unchanged; only the message text is masked.
        /// </summary>
        public void LogSensitiveInformation(Exception exception, string message, string sensitiveMessage)
        {
            _logger.LogInformation(exception, GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveWarning(string message, string sensitiveMessage)
        {
            _logger.LogWarning(GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveWarning(Exception exception, string message, string sensitiveMessage)
        {
            _logger.LogWarning(exception, GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveError(string message, string sensitiveMessage)
        {
            _logger.LogError(GetMessage(message, sensitiveMessage));
        }

        public void LogSensitiveError(Exception exception, string message, string sensitiveMessage)
        {
            _logger.LogError(exception, GetMessage(message, sensitiveMessage));
        }

        private string GetMessage(string message, string sensitiveMessage)
        {
            // Trims trailing whitespace from the message, then appends a space and the mask when
            // sensitive text exists. Example: ("Token was ", "abc") gives "Token was ****", while
            // ("Done", "") or a null sensitive value gives "Done " with a trailing space.
            return $"{message.TrimEnd()} {(string.IsNullOrEmpty(sensitiveMessage) ? "" : "****")}";
        }
    }
}
