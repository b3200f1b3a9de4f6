using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

/// <summary>
/// Represents a DefaulValueSetter used to set the DefaultValue of dropdown types of the DeviceConfiguration.
/// </summary>
/// <param name="Id">A string representing the associated DropdownItemType in the dropDownItemOptions.</param>
/// <param name="Value">A string representing the value to set as the DefaultValue.</param>
public record DeviceConfigurationDropdownItemOptionsDefaultValueSetter(String Id, String Value);
