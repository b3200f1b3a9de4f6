/*
 * Error kinds for the partner API, with a single connection-error value, which is 0.
 */
namespace Selravik.Core.Contracts.Models
{
    public enum PartnerApiError
    {
        XenonPartnerApiConnectionError
    }
}
