using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

/// <summary>
/// Represents a IsHiddenSetter used to set whether dropdown types of the DeviceConfiguration are hidden.
/// </summary>
/// <param name="Id">A string representing the associated DropdownItemType in the dropDownItemOptions.</param>
/// <param name="DropDownValues">A array of string representing all options of the dropdown.</param>
/// <param name="FallbackValue">A string representing the value to fall back to when the dropdown is hidden.</param>
public record DeviceConfigurationDropdownItemOptionsIsHiddenSetter(String Id, string[] DropDownValues, String FallbackValue);
