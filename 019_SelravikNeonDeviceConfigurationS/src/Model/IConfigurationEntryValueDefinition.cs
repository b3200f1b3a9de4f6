/*
 * Describes how an entry's value is presented: the control kind, its options, and the selectable
 * items such as dropdown choices.
 */
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Shared.Dto;

// ReSharper disable once CheckNamespace
namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public interface IConfigurationEntryValueDefinition
    {
        List<IValueDescriptionItem> Items { get; }

        ConfigurationEntryValueDefinitionOptions Options { get; }

        DeviceConfigurationEntryType EntryType { get; }
    }
}
