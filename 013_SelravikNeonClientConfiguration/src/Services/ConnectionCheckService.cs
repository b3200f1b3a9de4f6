/*
 * Tests whether the server named in a configuration answers the client-settings route. The outcome
 * is reported as a success flag and a message rather than as an exception.
 */
using System;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Rest;

namespace Selravik.Neon.Client.Configuration.Services
{
    public class ConnectionCheckService : IConnectionCheckService
    {
        private readonly IConnectionCheckSettingsManager _connectionCheckSettingsManager;
        private readonly IServiceProvider _serviceProvider;

        public ConnectionCheckService(IConnectionCheckSettingsManager connectionCheckSettingsManager, IServiceProvider serviceProvider)
        {
            _connectionCheckSettingsManager = connectionCheckSettingsManager;
            _serviceProvider = serviceProvider;
        }

        public async Task<(bool success, string? errorMessage)> CheckConnectionAsync(Models.Configuration model)
        {
            // The model is set before the web client is created. ConnectionCheckSettingsManager
            // serves ApiKey and ServerUrl from it and throws while it is null.
            _connectionCheckSettingsManager.Model = model;

            IWebClient webClient = _serviceProvider.GetWebClientFactoryCreateClient();

            try
            {
                var settings = await webClient.GetAsync<ClientSettingsModelForClient>(NeonWebApiRoutes.ClientSettings);

                // A null response body counts as a failure, with a message naming the expected
                // type.
                return (settings != null, settings != null ? null : $"deserialization of {typeof(ClientSettingsModelForClient)} failed");
            }
            catch (NeonWebException e)
            {
                // Reports the deepest inner exception of any type. For example, a NeonWebException
                // wrapping another NeonWebException that wraps a socket error yields the socket
                // error's message.
                NeonWebException exception = e;
                while (exception.InnerException as NeonWebException != null)
                {
                    exception = (NeonWebException)exception.InnerException;
                }

                Exception innermostException = exception;
                while (innermostException.InnerException != null)
                {
                    innermostException = innermostException.InnerException;
                }
                return (false, innermostException.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is reported with its own top-level message.
                return (false, ex.Message);
            }
        }
    }
}
