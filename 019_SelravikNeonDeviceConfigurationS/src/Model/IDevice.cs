/*
 * Contract for one device: its id, serial number and device type, plus the current value held for
 * each configuration entry.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IDevice
    {
        List<ICurrentConfiguration> CurrentConfigurations { get; set; }

        IDeviceType DeviceType { get; set; }

        int Id { get; set; }

        string SerialNumber { get; set; }
    }
}
