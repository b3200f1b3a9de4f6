using System;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Dto;

/// <summary>
/// Represents a LabelSetter used to set the Label of entries types of the DeviceConfiguration.
/// </summary>
/// <param name="Id">A string representing the associated DropdownItemType in the dropDownItemOptions.</param>
/// <param name="LabelSetterType">A LabelSetterType representing the LabelType represented by the LabelSetter.</param>
/// <param name="DropDownValue">A string representing the value of the dropdown.</param>
/// <param name="TemplateResx">A string representing the Resx used to search for the resource.</param>
public record DeviceConfigurationEntryOptionsLabelSetter(String Id, LabelSetterType LabelSetterType, String DropDownValue, String TemplateResx);
