/*
 * Turns a model configuration section into a transport object by copying its caption and section
 * value and converting each entry into a DeviceConfigurationEntry. Each entry is built in a fixed
 * order: plain fields and value type first, then dropdown items with their option setters, then
 * entry options. Validate runs last, once both DropdownItems and Options are set. Calling Map with
 * isDevice false drops device-only entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

public class DeviceConfigurationSectionDto
{
  public SectionEnum Section { get; private set; }
  public string Caption { get; private set; } = null!;
  public List<DeviceConfigurationEntry> Entries { get; } = new();

  /// <summary>
  /// isDevice picks the target: true keeps every entry, while false (a group) skips entries flagged
  /// IsForDeviceOnly. Group-only entries are kept in both cases.
  /// </summary>
  public static DeviceConfigurationSectionDto Map(IConfigurationSection configurationSection, bool isDevice)
  {
    var dto = new DeviceConfigurationSectionDto { Caption = configurationSection.Caption, Section = configurationSection.SectionEnum };
    foreach (var configurationEntry in configurationSection.ConfigurationEntries)
    {
      if (!isDevice && configurationEntry.IsForDeviceOnly) continue;

      var entryDto = new DeviceConfigurationEntry
      {
        Id = configurationEntry.Id,
        Caption = configurationEntry.Caption,
        IsForDeviceOnly = configurationEntry.IsForDeviceOnly,
        IsForGroupOnly = configurationEntry.IsForGroupOnly,
        Type = configurationEntry.ValueDefinition.EntryType,
        ValueType = MapValueType(configurationEntry.ValueType),
      };
      // Dropdown values and default-setter values become strings through ToString, and a null
      // result throws a plain Exception that aborts the whole section. Select is lazy, so this
      // mapping runs at the ToList call below.
      var dropdownItemsMapped = configurationEntry.ValueDefinition.Items.Select(i => new DeviceConfigurationDropdownItem
      {
        Caption = i.Caption,
        Value = i.Value.ToString() ?? throw new Exception(),
        Options = new DeviceConfigurationDropdownItemOptions
        {
          IsDefaultValue = i.Options.IsDefault,
          DefaultValueSetters = i.Options.DefaultValuesSetters.Select(s => new DeviceConfigurationDropdownItemOptionsDefaultValueSetter(s.ConfigurationEntryId, s.Value.ToString() ?? throw new Exception())).ToArray(),
          IsEnabledSetters = i.Options.IsEnabledSetters.Select(s => new DeviceConfigurationDropdownItemOptionsIsEnabledSetter(s.ConfigurationEntryId, s.IsEnabled)).ToArray(),
          IsHiddenSetters = i.Options.IsHiddenSetters.Select(s => new DeviceConfigurationDropdownItemOptionsIsHiddenSetter(s.ConfigurationEntryId, s.DropDownValues.Select(d => d.ToString()).ToArray(), s.FallbackValue.ToString())).ToArray(),
        },
      });
      entryDto.Options = MapOptions(configurationEntry.ValueDefinition.Options);
      entryDto.DropdownItems = dropdownItemsMapped.ToList();
      // Validate dereferences both DropdownItems and Options, so it must come after both
      // assignments.
      Validate(entryDto);
      dto.Entries.Add(entryDto);
    }
    return dto;
  }

  /// <summary>
  /// Rejects an entry whose default comes from two places. For example, Options.DefaultValue "5"
  /// together with any dropdown item marked IsDefaultValue throws. A null or empty DefaultValue
  /// counts as unset.
  /// </summary>
  private static void Validate(DeviceConfigurationEntry dto)
  {
    var dropdownItemIsDefaultValueSet = dto.DropdownItems!.Any(d => d.Options.IsDefaultValue);
    var entryOptionsDefaultValueIsSet = !String.IsNullOrEmpty(dto.Options!.DefaultValue);

    if (entryOptionsDefaultValueIsSet && dropdownItemIsDefaultValueSet) throw new Exception("cannot have default value set in both the entry options and the dropdown items");
  }

  /// <summary>
  /// Only int and uint map to Number, and only string maps to Text; any other type, such as long or
  /// bool, falls back to Other.
  /// </summary>
  private static DeviceConfigurationValueType MapValueType(Type valueType)
  {
    if (valueType == typeof(int)) return DeviceConfigurationValueType.Number;
    if (valueType == typeof(uint)) return DeviceConfigurationValueType.Number;
    if (valueType == typeof(string)) return DeviceConfigurationValueType.Text;

    return DeviceConfigurationValueType.Other;
  }

  /// <summary>
  /// A null label-setter dropdown value stays null rather than throwing, unlike the dropdown item
  /// values mapped above.
  /// </summary>
  private static DeviceConfigurationEntryOptions MapOptions(ConfigurationEntryValueDefinitionOptions options)
  {
    var dto = new DeviceConfigurationEntryOptions
    {
      DefaultValue = options.DefaultValue,
      LabelSetters = options.LabelSetters.Select(ls => new DeviceConfigurationEntryOptionsLabelSetter(ls.ConfigurationEntryId, ls.LabelSetterType, ls.DropDownValue?.ToString(), ls.TemplateResx)).ToArray(),
    };
    return dto;
  }
}

public class DeviceConfigurationEntryOptions
{
  public DeviceConfigurationEntryOptionsLabelSetter[] LabelSetters { get; init; } = [];
  public string? DefaultValue { get; init; } = null;
}
