/*
 * Fetches three settings models from the backend asynchronously: job import, client and customer
 * settings.
 */
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public interface ISettingsEndpoint
    {
        Task<JobImportSettingsModelForClient> GetJobImportSettingsAsync();

        Task<ClientSettingsModelForClient> GetClientSettingsAsync();

        Task<CustomerSettingsModel> GetCustomerSettingsAsync();
    }
}
