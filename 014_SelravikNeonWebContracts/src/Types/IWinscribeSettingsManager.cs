/*
 * Extends both ISettingsManager forms over WinscribeSettingsModel. It adds async queries for the
 * enabled flag, for the available facilities, and for a facility name when exactly one facility
 * exists.
 */
using Selravik.Core.Services;
using Selravik.Neon.Web.Contracts.Models;
using System.Threading.Tasks;

namespace Selravik.Neon.Web.Contracts.Types
{
    public interface IWinscribeSettingsManager :
        ISettingsManager<WinscribeSettingsModel>,
        ISettingsManager<WinscribeSettingsModel, WinscribeSettingsModel>
    {
        Task<bool> IsWinscribeIntegrationEnabledAsync();

        Task<string[]> GetAvailableFacilitiesAsync();

        Task<string> GetFacilityNameIfJustOneIsExistingAsync();
    }
}
