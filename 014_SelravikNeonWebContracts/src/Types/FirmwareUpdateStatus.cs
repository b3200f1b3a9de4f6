/*
 * Progress states of a firmware update: Pending 0, Failed 1, Success 2.
 */
namespace Selravik.Neon.Web.Contracts.Types
{
    [System.Runtime.Serialization.DataContract]
    public enum FirmwareUpdateStatus
    {
        Pending = 00,

        Failed = 01,

        Success = 02,
    }
}
