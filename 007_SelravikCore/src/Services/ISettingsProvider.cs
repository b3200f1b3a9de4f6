/*
 * Contract exposing typed settings through a plain read and a cached read.
 */
using System.Threading.Tasks;

namespace Selravik.Core.Services
{
    public interface ISettingsProvider<TSettings>
    {
        Task<TSettings> GetSettingsAsync();

        Task<TSettings> GetCachedSettingsAsync();
    }
}
