/*
 * Base for concrete device models; the enum identity and description are fixed at construction,
 * and each subclass supplies its own configuration sections.
 */
using System.Collections.Generic;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public abstract class DeviceType : IDeviceType
    {
        protected DeviceType(DeviceTypeEnum deviceType, string description)
        {
            Description = description;
            DeviceTypeEnum = deviceType;
        }

        public string Description { get; }
        public DeviceTypeEnum DeviceTypeEnum { get; }
        public abstract IEnumerable<IConfigurationSection> Sections { get; }
    }
}
