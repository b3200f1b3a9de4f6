/*
 * Fetches a firmware file by id as a WebFileStream, filling in the route's firmwareId placeholder
 * and passing the call to IWebClient.GetStreamAsync.
 */
using System.Threading.Tasks;
using Selravik.Neon.Web.Contracts.Rest;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public class FirmwareEndpoint : IFirmwareEndpoint
    {
        private readonly IWebClient _webClient;

        public FirmwareEndpoint(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public Task<WebFileStream> GetFirmwareAsync(int firmwareId)
            => _webClient.GetStreamAsync(NeonWebApiRoutes.Firmware.Replace("{firmwareId}", firmwareId.ToString()));
    }
}
