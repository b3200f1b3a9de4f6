using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

/// <summary>
/// Represents a IsEnbabledSetter used to set whether dropdown types of the DeviceConfiguration are enabled.
/// </summary>
/// <param name="Id">A string representing the associated DropdownItemType in the dropDownItemOptions.</param>
/// <param name="IsEnabled">A bool representing whether a dropdown is enabled.</param>
public record DeviceConfigurationDropdownItemOptionsIsEnabledSetter(String Id, bool IsEnabled);
