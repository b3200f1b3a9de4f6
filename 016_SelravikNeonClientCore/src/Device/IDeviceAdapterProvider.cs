/*
 * Initialize, deinitialize and an asynchronous update-now action.
 */
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Device
{
    public interface IDeviceAdapterProvider
    {
        void Deinitialize();

        void Initialize();

        Task UpdateNowAsync();
    }
}
