using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IDeviceType
    {
        string Description { get; }

        /// <summary>
        /// Provide Sections in IDevice
        /// </summary>
        IEnumerable<IConfigurationSection> Sections { get; }

        DeviceTypeEnum DeviceTypeEnum { get; }
    }
}
