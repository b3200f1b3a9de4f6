/*
 * Checks the device configuration catalogue for the six supported device types. Each type must
 * have seven distinct sections, a fixed number of uniquely identified entries, and a default for
 * every entry except the free-text ones. The setters attached to dropdown items must name entries
 * and values that exist for that type. Further tests push a profile choice's default setters into
 * other entries, set and reset defaults directly, and map the catalogue to DTOs. Others query the
 * static configuration cache, parse stored and pending values into typed results, and round-trip
 * device types through their identifier GUIDs.
 */
using Selravik.Neon.DeviceConfiguration.Shared.Configurations;
using Selravik.Neon.DeviceConfiguration.Shared.Dto;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.DeviceConfiguration.Shared.Services;
using Selravik.Neon.Web.Contracts.Types;
using Xunit;

namespace Selravik.Neon.Tests.DeviceConfiguration;

public class DeviceCatalogueTests
{
    /// <summary>
    /// Singleton holding the entry id strings, so the tests compare against the same ids the
    /// catalogue uses.
    /// </summary>
    private static readonly ConfigurationEntryIds Ids = ConfigurationEntryIds.Instance;

    /// <summary>Entries that are free text without a default.</summary>
    private static readonly string[] WithoutDefault = { Ids.DeviceSpecific.Device_InventoryNumber, Ids.Device_DownloadFilesFromSpecificAuthor };

    /// <summary>
    /// Pairs each device type with its expected total entry count across all sections, e.g. 62 for
    /// DPM8000 and 83 for DS9500, so adding or removing a catalogue entry means updating the
    /// matching number here; the setter test reuses this data and ignores the count.
    /// </summary>
    public static TheoryData<DeviceTypeEnum, int> DeviceTypes => new()
    {
        { DeviceTypeEnum.PhilipsDpm8000, 62 }, { DeviceTypeEnum.PhilipsDpm8200, 62 }, { DeviceTypeEnum.PhilipsDpm8500, 66 },
        { DeviceTypeEnum.OlympusDs9000, 79 }, { DeviceTypeEnum.OlympusDs9500, 83 }, { DeviceTypeEnum.OMSystemDs9100, 79 },
    };

    [Theory, MemberData(nameof(DeviceTypes))]
    public void Catalogue_has_seven_sections_with_unique_entries_and_defaults(DeviceTypeEnum deviceType, int entryCount)
    {
        var sections = deviceType.GetAllSections();
        // Distinct runs over the section enums, so this proves seven different sections, not
        // merely a list of seven elements.
        Assert.Equal(7, sections.Select(s => s.SectionEnum).Distinct().Count());
        // The global configuration must hand back the per-type configuration for the very enum it
        // was asked for.
        Assert.Equal(deviceType, GlobalDeviceConfiguration.GetDeviceTypeConfiguration(deviceType).DeviceTypeEnum);

        var entries = deviceType.GetAllConfigurationEntries();
        Assert.Equal(entryCount, entries.Count);
        // Equal counts before and after Distinct fail on any duplicate id, which would also make
        // ToDictionary throw in the setter test.
        Assert.Equal(entries.Count, entries.Select(e => e.Id).Distinct().Count());
        // Entries listed in WithoutDefault are exempt; every other entry needs a non-empty
        // default, and the entry id serves as the failure message.
        foreach (var entry in entries.Where(e => !WithoutDefault.Contains(e.Id)))
        {
            Assert.False(string.IsNullOrEmpty(entry.ValueDefinition.GetDefaultValue()), entry.Id);
        }
    }

    /// <summary>
    /// A dropdown choice drives other entries: default values, enabled and hidden state, labels. Every
    /// setter must name an entry of the same device type and a value that entry knows.
    /// </summary>
    [Theory, MemberData(nameof(DeviceTypes))]
    public void Setters_of_a_dropdown_choice_point_at_entries_and_values_of_the_device_type(DeviceTypeEnum deviceType, int _)
    {
        // Keyed by id, so the indexer lookups below throw KeyNotFoundException when a setter names
        // an entry this device type lacks.
        var entries = deviceType.GetAllConfigurationEntries().ToDictionary(e => e.Id);
        // Lists the string form of every item value of an entry; an entry without items yields an
        // empty array, so any Contains check against it fails.
        string[] Values(string id) => entries[id].ValueDefinition.Items.Select(i => i.Value.ToString()!).ToArray();
        // Counted across all setter kinds so the final assertion fails if the catalogue defines no
        // setter at all, which would let every loop pass without checking anything.
        var setterCount = 0;

        foreach (var entry in entries.Values)
        {
            foreach (var label in entry.ValueDefinition.Options.LabelSetters)
            {
                Assert.True(entries.ContainsKey(label.ConfigurationEntryId), $"{entry.Id} labels {label.ConfigurationEntryId}");
                // Only DropDownItem label setters carry a value to check; other kinds are checked
                // for their target id alone.
                if (label.LabelSetterType == LabelSetterType.DropDownItem) Assert.Contains(label.DropDownValue.ToString(), Values(label.ConfigurationEntryId));
                setterCount++;
            }

            foreach (var item in entry.ValueDefinition.Items)
            {
                foreach (var setter in item.Options.DefaultValuesSetters)
                {
                    // Applies the setter to the target and reads it back, so SetDefaultValue must
                    // store a value whose text equals setter.Value.ToString(); this changes the
                    // default on the catalogue entry object itself.
                    var target = entries[setter.ConfigurationEntryId].ValueDefinition;
                    target.SetDefaultValue(setter.Value);
                    Assert.Equal(setter.Value.ToString(), target.GetDefaultValue());
                    // The value must also be one of the target's items, so a free-text default is
                    // rejected here even though SetDefaultValue accepts it.
                    Assert.Contains(setter.Value.ToString(), Values(setter.ConfigurationEntryId));
                    setterCount++;
                }

                foreach (var setter in item.Options.IsEnabledSetters)
                {
                    Assert.True(entries.ContainsKey(setter.ConfigurationEntryId), $"{entry.Id} enables {setter.ConfigurationEntryId}");
                    setterCount++;
                }

                foreach (var setter in item.Options.IsHiddenSetters)
                {
                    // DropDownValues are checked against the target entry's items.
                    Assert.All(setter.DropDownValues, v => Assert.Contains(v.ToString(), Values(setter.ConfigurationEntryId)));
                    // FallbackValue is checked against the items of the entry that owns this item,
                    // not against the target.
                    Assert.Contains(setter.FallbackValue.ToString(), Values(entry.Id));
                    setterCount++;
                }
            }
        }

        Assert.True(setterCount > 0);
    }

    [Fact]
    public void Dpm_profile_choice_sets_the_defaults_of_four_recording_entries()
    {
        // ToList fixes one set of entry objects, so the setters applied below and the later Single
        // lookups work on the same instances.
        var section = DeviceTypeEnum.PhilipsDpm8000.GetSection(SectionEnum.Recording).ConfigurationEntries.ToList();
        var meeting = section.Single(e => e.Id == Ids.Recording_Profile).ValueDefinition.Items
            .Single(i => i.Value.ToString() == "dpmRecordingProfileMeeting");
        // Applies the Meeting item's default setters by hand, as a dropdown choice would; the test
        // checks that there are four and inspects two of the targets.
        foreach (var setter in meeting.Options.DefaultValuesSetters)
            section.Single(e => e.Id == setter.ConfigurationEntryId).ValueDefinition.SetDefaultValue(setter.Value);

        Assert.Equal(4, meeting.Options.DefaultValuesSetters.Length);
        Assert.Equal("dpmCompressionModeMP3_StereoDict", section.Single(e => e.Id == Ids.Recording_RecordingQuality).ValueDefinition.GetDefaultValue());
        Assert.Equal("dpmMicrophoneSensitivityHigh", section.Single(e => e.Id == Ids.Recording_MicSensitivity).ValueDefinition.GetDefaultValue());
    }

    [Fact]
    public void Default_value_outside_the_items_is_kept_as_free_text_and_reset_clears_all()
    {
        // The first entry with at least two items is used so that Items[1] exists; which entry
        // that is follows catalogue order.
        var definition = DeviceTypeEnum.OlympusDs9000.GetAllConfigurationEntries().First(e => e.ValueDefinition.Items.Count > 1).ValueDefinition;
        definition.SetDefaultValue(definition.Items[1].Value);
        Assert.Equal(definition.Items[1].Value.ToString(), definition.GetDefaultValue());
        // Setting a value that matches an item marks exactly that one item as default.
        Assert.Single(definition.Items, i => i.Options.IsDefault);

        // A value matching no item is still stored and returned as text, and the earlier default
        // mark is cleared from the items.
        definition.SetDefaultValue("not an item");
        Assert.Equal("not an item", definition.GetDefaultValue());
        Assert.DoesNotContain(definition.Items, i => i.Options.IsDefault);

        definition.ResetDefaultValue();
        // After a reset the default is null, not an empty string.
        Assert.Null(definition.GetDefaultValue());
    }

    [Fact]
    public void Dto_of_the_whole_catalogue_keeps_every_entry_and_leaves_device_only_entries_out_of_groups()
    {
        // Maps the whole global configuration with DPM8000 as the device type argument; three
        // manufacturers must hold six device types in total, the same six as the theory data.
        var dto = GlobalDeviceConfigurationDto.Map(new GlobalDeviceConfiguration(), DeviceTypeEnum.PhilipsDpm8000);

        Assert.Equal(3, dto.Manufacturers.Length);
        Assert.Equal(6, dto.Manufacturers.Sum(m => m.DeviceTypes.Length));
        var ds9500 = DeviceTypeEnum.OlympusDs9500.GetSection(SectionEnum.Device);
        // The same section is mapped twice to compare the isDevice flag: as a device every entry
        // is kept, as a group the device-only entries are dropped.
        var asDevice = DeviceConfigurationSectionDto.Map(ds9500, isDevice: true);
        var asGroup = DeviceConfigurationSectionDto.Map(ds9500, isDevice: false);
        Assert.Equal(ds9500.ConfigurationEntries.Count(), asDevice.Entries.Count);
        Assert.Equal(ds9500.ConfigurationEntries.Count(e => !e.IsForDeviceOnly), asGroup.Entries.Count);
        // Ensures the section really has a device-only entry; otherwise the two counts above would
        // match trivially.
        Assert.Contains(asDevice.Entries, e => e.IsForDeviceOnly);
        var profile = DeviceConfigurationSectionDto.Map(DeviceTypeEnum.PhilipsDpm8000.GetSection(SectionEnum.Recording), true)
            .Entries.Single(e => e.Id == Ids.Recording_Profile);
        Assert.Equal(DeviceConfigurationEntryType.Dropdown, profile.Type);
        // The profile dropdown's DTO must keep the default item together with its four default
        // setters.
        Assert.Contains(profile.DropdownItems!, i => i.Options.IsDefaultValue && i.Options.DefaultValueSetters.Length == 4);
    }

    [Fact]
    public void Cache_finds_entries_sections_and_sources()
    {
        var type = DeviceTypeEnum.PhilipsDpm8500;
        // Assert.Same shows that repeated calls return the cached instance instead of building new
        // sections.
        Assert.Same(ConfigurationCache.GetCachedSections(type), ConfigurationCache.GetCachedSections(type));
        Assert.Equal(Ids.Recording_Profile, ConfigurationCache.GetConfigurationEntry(type, Ids.Recording_Profile).Id);
        Assert.Equal(SectionEnum.Recording, ConfigurationCache.GetSection(type, Ids.Recording_Profile));
        // An unknown id throws instead of returning some default section.
        Assert.Throws<KeyNotFoundException>(() => ConfigurationCache.GetSection(type, "unknown"));

        // Only Recording gets an explicit source (Device); entries of other sections come back as
        // Group, while device-only entries such as the inventory number come back as Device
        // regardless.
        var sources = ConfigurationCache.GetConfigurationSourcesDictionary(type,
            new[] { new DeviceConfigurationSource(SectionEnum.Recording, DeviceConfigurationSourceEnum.Device, DateTime.UtcNow) });
        Assert.Equal(DeviceConfigurationSourceEnum.Device, sources[Ids.Recording_Profile]);
        Assert.Equal(DeviceConfigurationSourceEnum.Group, sources[Ids.Display_Line1]);
        Assert.Equal(DeviceConfigurationSourceEnum.Device, sources[Ids.DeviceSpecific.Device_InventoryNumber]);
        // One source is created per section, hence seven.
        Assert.Equal(7, type.CreateConfigurationSourcesForAllSections(DeviceConfigurationSourceEnum.Group, DateTime.UtcNow).Length);
    }

    [Fact]
    public void Stored_values_parse_to_the_type_of_their_entry()
    {
        var type = DeviceTypeEnum.PhilipsDpm8000;
        // The stored string parses into the SDK enum member of the entry's value type, and a
        // checkbox's "True" becomes a boxed bool.
        Assert.Equal(PIA.DpmCtrlLib.dpmRecordingProfile.dpmRecordingProfileMeeting,
            new DeviceConfigurationValue(Ids.Recording_Profile, "dpmRecordingProfileMeeting").GetValue(type));
        Assert.Equal(true, new DeviceConfigurationValue(Ids.Recording_VoiceActivation, "True").GetValue(type));
        Assert.Equal(SectionEnum.Recording, new DeviceConfigurationValue(Ids.Recording_VoiceActivation, "True").GetSection(type));
        Assert.True(new DeviceConfigurationValue(Ids.DeviceSpecific.Device_InventoryNumber, "x").IsForDeviceOnly(type));
        // A string naming no enum member fails to parse; the test accepts any exception type.
        Assert.ThrowsAny<Exception>(() => new DeviceConfigurationValue(Ids.Recording_Profile, "nonsense").GetValue(type));
    }

    [Fact]
    public void Pending_update_values_parse_or_fall_back_to_default()
    {
        var values = new[]
        {
            new DeviceConfigurationPendingValue(Ids.Keyword_ObligatoryKeywordSelection, "KEYWORD_OBLIGATORY_KEYWORD_SELECTION", "True"),
            new DeviceConfigurationPendingValue(Ids.Keyword_Keyword3DisplayName, "KEYWORD_KEYWORD3_DISPLAY_NAME", ""),
        };

        // GetValueOrDefault looks up by id and parses into the requested type.
        Assert.True(values.GetValueOrDefault<bool>(Ids.Keyword_ObligatoryKeywordSelection));
        // An empty stored string yields null for string.
        Assert.Null(values.GetValueOrDefault<string>(Ids.Keyword_Keyword3DisplayName));
        // An id absent from the array yields default(int), i.e. 0.
        Assert.Equal(0, values.GetValueOrDefault<int>("missing"));
        // With the caption function returning "Caption" and an empty second argument, the expected
        // text shows that argument as --- before the arrow and the stored value after it.
        Assert.Equal("Caption: --- --> True", values[0].ToString(_ => "Caption", ""));
    }

    [Theory]
    [InlineData(DeviceTypeEnum.PhilipsDpm8000)] [InlineData(DeviceTypeEnum.PhilipsDpm8200)] [InlineData(DeviceTypeEnum.PhilipsDpm8500)]
    [InlineData(DeviceTypeEnum.OlympusDs9000)] [InlineData(DeviceTypeEnum.OlympusDs9500)] [InlineData(DeviceTypeEnum.OMSystemDs9100)]
    public void Device_type_guid_round_trips(DeviceTypeEnum deviceType)
    {
        // Every listed type must map to its identifier GUID and back unchanged, and must report
        // configuration support.
        var guid = deviceType.MapToGuidDeviceType();
        Assert.Equal(deviceType, DeviceTypeEnumHelpers.MapFromGuidDeviceType(guid));
        Assert.True(DeviceTypeEnumHelpers.GetDeviceInformation(guid).IsDeviceConfigurationSupported);
    }

    [Fact]
    public void Devices_without_configuration_map_to_nothing()
    {
        // An identifier outside the configurable types maps to null, and a null GUID yields
        // information without configuration support.
        Assert.Null(DeviceTypeEnumHelpers.MapFromGuidDeviceType(DeviceTypeIdentifier.SpeechMike3500Rev1));
        Assert.False(DeviceTypeEnumHelpers.GetDeviceInformation(null).IsDeviceConfigurationSupported);
    }
}
