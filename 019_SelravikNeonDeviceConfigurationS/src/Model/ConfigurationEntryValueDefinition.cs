/*
 * Describes how an entry's value is edited and which values it offers. Factory methods build a
 * dropdown from given items, a checkbox with a fixed OFF/ON item pair, or an input box with no
 * items. Each can carry options holding a default value text and label setters. The properties
 * cannot be set from outside the class, so these factories are the way to fill them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Dto;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model;

public class ConfigurationEntryValueDefinition : IConfigurationEntryValueDefinition
{
    public DeviceConfigurationEntryType EntryType { get; private init; }

    public List<IValueDescriptionItem> Items { get; private init; } = new();
    public ConfigurationEntryValueDefinitionOptions Options { get; private set; } = new();

    /// <summary>
    /// The params array is copied into a new list, and Options stays at its empty default.
    /// </summary>
    public static ConfigurationEntryValueDefinition CreateDropdown(params IValueDescriptionItem[] items) =>
        new()
        {
            Items = items.ToList(),
            EntryType = DeviceConfigurationEntryType.Dropdown
        };

    public static ConfigurationEntryValueDefinition CreateCheckbox(bool defaultValue = false, ConfigurationEntryValueDefinitionOptions? valueDefinitionOptions = default, ValueDescriptionItemOptions? itemOptionsTrue = default, ValueDescriptionItemOptions? itemOptionsFalse = default)
    {
        // The false item always comes first. SetIsDefault marks exactly one of the pair: with
        // defaultValue false, OFF gets IsDefault true and ON gets false. Any item options passed
        // in are changed in place rather than copied.
        var valueDefinition = new ConfigurationEntryValueDefinition
        {
            Items = new IValueDescriptionItem[]
            {
                ValueDescriptionItem.Create(false, "OFF" , SetIsDefault(!defaultValue, itemOptionsFalse)),
                ValueDescriptionItem.Create(true , "ON"  , SetIsDefault(defaultValue, itemOptionsTrue))
            }.ToList(),
            EntryType = DeviceConfigurationEntryType.Checkbox
        };

        // A null argument keeps the fresh empty options rather than storing null.
        if (valueDefinitionOptions != default)
        {
            valueDefinition.Options = valueDefinitionOptions;
        }

        return valueDefinition;
    }

    public static ConfigurationEntryValueDefinition CreateInputBox(ConfigurationEntryValueDefinitionOptions? options = default)
    {
        var valueDefinition = new ConfigurationEntryValueDefinition
        {
            EntryType = DeviceConfigurationEntryType.Inputbox
        };

        // An input box gets no items, so any default value can only come through these options.
        if (options != default)
        {
            valueDefinition.Options = options;
        }

        return valueDefinition;
    }

    /// <summary>
    /// If itemOptions is null, a new options object is returned with IsDefault set. Otherwise the
    /// caller's own object is changed and returned.
    /// </summary>
    internal static ValueDescriptionItemOptions SetIsDefault(bool isDefault, ValueDescriptionItemOptions? itemOptions)
    {
        var options = itemOptions ?? new ValueDescriptionItemOptions();
        options.IsDefault = isDefault;
        return options;
    }
}

public class ConfigurationEntryValueDefinitionOptions
{
    public string? DefaultValue { get; set; }

    public LabelSetter[] LabelSetters { get; set; } = Array.Empty<LabelSetter>();

}
