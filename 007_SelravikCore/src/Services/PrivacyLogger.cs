/*
 * Wraps an ILogger so that each sensitive call writes its plain message as usual while the
 * sensitive text appears only in encrypted form, inside a logging scope. The three standard
 * ILogger members pass straight through to the inner logger. Each LogSensitive method opens a
 * scope from BeginScopeWithEncryptedMessage, writes the plain message at its own level and closes
 * the scope when the using block ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Selravik.Core.Contracts.Models.Organization;
using Selravik.Core.Contracts.ServiceInterfaces;

namespace Selravik.Core.Services
{
    public class PrivacyLogger<TCategoryName> : IPrivacyLogger<TCategoryName>
    {
        /// <summary>
        /// Inner logger that receives every entry; the plain message always reaches it unencrypted.
        /// </summary>
        private readonly ILogger<TCategoryName> logger;
        private readonly IOrganizationEncryptor organizationEncryptor;
        /// <summary>
        /// Decides which organization id is recorded beside the encrypted text.
        /// </summary>
        private readonly ICurrentOrganizationId currentOrganizationId;

        public PrivacyLogger(ILogger<TCategoryName> logger, IOrganizationEncryptor organizationEncryptor, ICurrentOrganizationId currentOrganizationId)
        {
            this.logger = logger;
            this.organizationEncryptor = organizationEncryptor;
            this.currentOrganizationId = currentOrganizationId;
        }

        /// <summary>
        /// These members forward unchanged, so plain logging through this instance behaves as the
        /// inner logger does.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return logger.BeginScope(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return logger.IsEnabled(logLevel);
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            logger.Log(logLevel, eventId, state, exception, formatter);
        }

        public void LogSensitiveTrace(string message, string sensitiveMessage)
        {
            // Disposing at the end of the using block closes the scope, so its encrypted values
            // attach only to the entry written inside it. Without the using block they would stay
            // on later entries too.
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogTrace(message);
            }
        }

        public void LogSensitiveDebug(string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogDebug(message);
            }
        }

        public void LogSensitiveInformation(string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogInformation(message);
            }
        }

        /// <summary>
        /// The exception is logged in the clear together with the plain message; only
        /// sensitiveMessage is encrypted.
        /// </summary>
        public void LogSensitiveInformation(Exception exception, string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogInformation(exception, message);
            }
        }

        public void LogSensitiveWarning(string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogWarning(message);
            }
        }

        public void LogSensitiveWarning(Exception exception, string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogWarning(exception, message);
            }
        }

        public void LogSensitiveError(string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogError(message);
            }
        }

        public void LogSensitiveError(Exception exception, string message, string sensitiveMessage)
        {
            using (BeginScopeWithEncryptedMessage(sensitiveMessage))
            {
                logger.LogError(exception, message);
            }
        }

        private IDisposable BeginScopeWithEncryptedMessage(string sensitiveMessage)
        {
            // Falls back to OrganizationId.SystemOrganization when the current context has no
            // customer organization, so the OrganizationId scope value is always set.
            OrganizationId organizationId = currentOrganizationId.IsCustomerOrganizationInCurrentContext() ? currentOrganizationId.GetOrganizationIdFromCurrentContext() : OrganizationId.SystemOrganization;
            // Encryption runs on every call whatever the level, because no IsEnabled check comes
            // before it.
            string encryptedMessage = organizationEncryptor.EncryptToString(sensitiveMessage);

            // Key/value scope state lets providers that read scopes record EncryptedMessage and
            // OrganizationId as separate fields. The id goes in as organizationId.Id rather than
            // as the OrganizationId object.
            return logger.BeginScope(new Dictionary<string, object>
            {
                { "EncryptedMessage", encryptedMessage },
                { "OrganizationId", organizationId.Id }
            });
        }
    }
}
