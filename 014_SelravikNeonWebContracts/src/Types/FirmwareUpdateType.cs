/*
 * Says whether a firmware update targets a group (0) or a single device (1).
 */
namespace Selravik.Neon.Web.Contracts.Types
{
    [System.Runtime.Serialization.DataContract]
    public enum FirmwareUpdateType
    {
        Group = 00,

        Device = 01
    }
}
