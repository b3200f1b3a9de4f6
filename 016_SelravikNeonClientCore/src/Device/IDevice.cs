/*
 * Read-only description of a connected device; ExecutedProcessStates recognises a device across
 * registrations by comparing UniqueKey.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Device
{
    public interface IDevice
    {
        long Id { get; }
        long ProductId { get; }
        string SerialNumber { get; }
        long VendorId { get; }
        FirmwareVersion FirmwareVersion { get; }
        System.Guid Type { get; }
        string Name { get; }
        string DisplayName { get; }
        DevicePluggedInType PluggedInType { get; }
        string UniqueKey { get; }
    }
}
