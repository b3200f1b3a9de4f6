using System;
using System.Net.Http;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Core.Web
{
    public static class WebClientFactoryExtensions
    {
        /// <summary>
        /// Creates a new WebClient with the provider's ISettingsManager (required). ILogger,
        /// IApiKeyEncryptionService and Func&lt;ApiKeyEncryptionMode&gt; are taken from the provider
        /// when it has them; otherwise no logging, the device-scoped key decryption, and clear or
        /// encrypted keys accepted.
        /// </summary>
        public static IWebClient GetWebClientFactoryCreateClient(this IServiceProvider serviceProvider)
        {
            var settingsManager = (ISettingsManager)serviceProvider.GetService(typeof(ISettingsManager))
                                  ?? throw new InvalidOperationException("no ISettingsManager registered");
            return new WebClient(new HttpClientHandler(),
                settingsManager,
                (ILogger)serviceProvider.GetService(typeof(ILogger)),
                (IApiKeyEncryptionService)serviceProvider.GetService(typeof(IApiKeyEncryptionService))
                    ?? new ApiKeyEncryptionService(new DeviceScopedEncryptionService()),
                (Func<ApiKeyEncryptionMode>)serviceProvider.GetService(typeof(Func<ApiKeyEncryptionMode>))
                    ?? (() => ApiKeyEncryptionMode.AcceptEncryptedOrDecryptedApiKey));
        }
    }
}
