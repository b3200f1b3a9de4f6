using System;
using System.Net.Http;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Core.Web
{
    public static class WebClientFactoryExtensions
    {
        /// <summary>
        /// Creates a new WebClient on the provider's ISettingsManager (server URL and API key); the API
        /// key may be in clear text or encrypted.
        /// </summary>
        public static IWebClient GetWebClientFactoryCreateClient(this IServiceProvider serviceProvider)
        {
            return new WebClient(new HttpClientHandler(),
                (ISettingsManager)serviceProvider.GetService(typeof(ISettingsManager)),
                null,
                new ApiKeyEncryptionService(new DeviceScopedEncryptionService()),
                () => ApiKeyEncryptionMode.AcceptEncryptedOrDecryptedApiKey);
        }
    }
}
