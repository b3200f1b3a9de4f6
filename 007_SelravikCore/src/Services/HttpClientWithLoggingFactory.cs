using System.Net.Http;

namespace Selravik.Core.Services
{
    /// <summary>
    /// Factory service for HttpClientWithLogging, needed to gather the logger automatically (which requires the type parameter). Do not use this yourself; for internal use only!
    /// </summary>
    /// <typeparam name="TServiceType">The type of the service type.</typeparam>
    /// <seealso cref="Contracts.ServiceInterfaces.IHttpClientWithLoggingFactory{TServiceType}" />
    public class HttpClientWithLoggingFactory<TServiceType> : IHttpClientWithLoggingFactory<TServiceType>
    {
        public HttpClientWithLoggingFactory(IHttpClientFactory httpClientFactory, IPrivacyLogger<TServiceType> logger)
        {
            _httpClientFactory = httpClientFactory;
            _logger = logger;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Net.Http.HttpClient" /> instance.
        /// </summary>
        /// <returns>HttpClientWithLogging.</returns>
        public IHttpClientWithLogging CreateClient()
        {
            // The named client is keyed by the short type name, so two service types with the same
            // name in different namespaces share one client configuration.
            return new HttpClientWithLogging(_httpClientFactory.CreateClient(typeof(TServiceType).Name), _logger);
        }

        private IHttpClientFactory _httpClientFactory;
        private IPrivacyLogger<TServiceType> _logger;
    }
}
