using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;
using Selravik.Neon.Web.Contracts.Rest;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public class SettingsEndpoint : ISettingsEndpoint
    {
        private readonly IWebClient _webClient;

        public SettingsEndpoint(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public Task<JobImportSettingsModelForClient> GetJobImportSettingsAsync()
            => _webClient.GetAsync<JobImportSettingsModelForClient>(NeonWebApiRoutes.JobImportSettings);

        public Task<ClientSettingsModelForClient> GetClientSettingsAsync()
            => _webClient.GetAsync<ClientSettingsModelForClient>(NeonWebApiRoutes.ClientSettings);

        public Task<CustomerSettingsModel> GetCustomerSettingsAsync()
            => _webClient.GetAsync<CustomerSettingsModel>(NeonWebApiRoutes.CustomerSettings);
    }
}
