using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IConfigurationEntry
    {
        string Caption { get; }

        string Id { get; }

        /// <summary>
        /// When true, the entry is set per device and never at group level.
        /// </summary>
        bool IsForDeviceOnly { get; }

        bool IsForGroupOnly { get; }

        IConfigurationEntryValueDefinition ValueDefinition { get; set; }

        /// <summary>
        /// The type of the entry's value, for example bool for a checkbox or string for an input
        /// box.
        /// </summary>
        Type ValueType { get; }

        /// <summary>
        /// When false, the value is not read from the recorder, so only the stored value is used.
        /// </summary>
        bool CanReadFromDevice { get; }

        bool HasSpecialHandlingOnClient { get; }

        /// <summary>
        /// Determines whether a device configuration entry is forced to update upon saving. Even if its value is not changed.
        /// </summary>
        bool IsForcedUpdate(IEnumerable<DeviceConfigurationValue> deviceConfigurationValues);
    }
}
