/*
 * Plain device record: numeric id, serial number, device type and the list of its current
 * configurations.
 */
using System.Collections.Generic;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class Device : IDevice
    {
        public int Id { get; set; }
        public string SerialNumber { get; set; } = null!;
        public IDeviceType DeviceType { get; set; } = null!;
        public List<ICurrentConfiguration> CurrentConfigurations { get; set; } = null!;
    }
}
