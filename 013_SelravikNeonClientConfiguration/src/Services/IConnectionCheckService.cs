using System.Threading.Tasks;
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IConnectionCheckService
    {
        /// <summary>
        /// The tuple pairs the reachability outcome with a message for the user.
        /// Failures during the request come back as false with a message rather than as an
        /// exception.
        /// </summary>
        Task<(bool success, string? errorMessage)> CheckConnectionAsync(Models.Configuration model);
    }
}
