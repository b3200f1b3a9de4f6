/*
 * Downloads a firmware by its id as a WebFileStream.
 */
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Web.Endpoint
{
    public interface IFirmwareEndpoint
    {
        Task<WebFileStream> GetFirmwareAsync(int firmwareId);
    }
}
