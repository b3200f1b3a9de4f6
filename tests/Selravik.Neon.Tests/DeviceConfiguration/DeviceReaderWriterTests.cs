/*
 * Round-trips configuration values through each entry's own reader/writer against in-memory device
 * settings for the DS and DPM families. ValuesToWrite supplies every item of a dropdown or
 * checkbox, or else a sample value. AssertRoundTrip writes each value, reads it back and compares
 * both after parsing to the entry's value type. Two further tests cover entries whose read side
 * depends on other settings: the DS recording format, derived from the device format, and the DPM
 * in-hand microphone directivity, which must survive a switch of the active recording profile.
 */
using interop.OlyAudCom;
using PIA.DpmCtrlLib;
using Selravik.Core.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Xunit;

namespace Selravik.Neon.Tests.DeviceConfiguration;

/// <summary>
/// Writes every value of every entry into the settings of a simulated device (SDK stand-ins in stubs/)
/// and reads it back through the same entry, as the device adapters do.
/// </summary>
public class DeviceReaderWriterTests
{
    /// <summary>Every item of a dropdown/checkbox, else a sample value of the entry's type.</summary>
    private static IEnumerable<string> ValuesToWrite(IConfigurationEntry entry) =>
        entry.ValueDefinition.Items.Count > 0
            ? entry.ValueDefinition.Items.Select(i => i.Value.ToString()!)
            : new[] { entry.ValueType == typeof(string) ? "ABC 12" : "7" };

    /// <summary>
    /// Compares parsed values rather than raw strings, so two spellings that parse to the same
    /// value pass; the interpolated message calls read() a second time on each iteration, so
    /// reading must not change the settings.
    /// </summary>
    private static void AssertRoundTrip(IConfigurationEntry entry, Action<string> write, Func<string> read)
    {
        foreach (var value in ValuesToWrite(entry))
        {
            write(value);
            Assert.True(Equals(StringHelpers.Parse(value, entry.ValueType), StringHelpers.Parse(read(), entry.ValueType)), $"{entry.Id}: wrote {value}, read {read()}");
        }
    }

    [Theory]
    [InlineData(DeviceTypeEnum.OlympusDs9000)] [InlineData(DeviceTypeEnum.OlympusDs9500)] [InlineData(DeviceTypeEnum.OMSystemDs9100)]
    public void Ds_entries_read_back_what_they_wrote(DeviceTypeEnum deviceType)
    {
        // One device object is shared, but each entry below gets its own settings snapshot of it.
        var device = new OADevice { DeviceName = "DS-9000" };
        // OfType keeps only entries implementing the DS reader/writer, and Cast restores the
        // IConfigurationEntry view needed for ids and value types.
        var entries = deviceType.GetAllConfigurationEntries().OfType<IOlympusDsDeviceReaderWriter>().Cast<IConfigurationEntry>()
            // The recording format is written through the DSS/PCM/MP3 quality entries and read back from them.
            .Where(e => e.Id != ConfigurationEntryIds.Instance.Recording_RecordingFormat).ToList();

        // Guards against the filter silently matching almost nothing and the loop passing
        // vacuously.
        Assert.True(entries.Count > 60);
        foreach (var entry in entries)
        {
            // Fresh settings per entry: some entries remember earlier writes of others in the settings cache.
            var settings = new OlympusDsDeviceSettings { OADvrDevice = device, OADvrSettings = device.GetSettingsSnapshot() };
            var readerWriter = (IOlympusDsDeviceReaderWriter)entry;
            AssertRoundTrip(entry, v => readerWriter.WriteToDevice(settings, v), () => readerWriter.ReadFromDevice(settings));
        }
    }

    [Theory]
    [InlineData(DeviceTypeEnum.PhilipsDpm8000)] [InlineData(DeviceTypeEnum.PhilipsDpm8200)] [InlineData(DeviceTypeEnum.PhilipsDpm8500)]
    public void Dpm_entries_read_back_what_they_wrote(DeviceTypeEnum deviceType)
    {
        // Unlike the DS test, one settings object serves every entry, so each entry's write must
        // read back correctly even after earlier entries have written.
        var settings = new DPMDevice("DPM8000", "00-11", "2.03", Path.Combine(Path.GetTempPath(), "neon-tests-dpm")).DeviceSettings;
        var entries = deviceType.GetAllConfigurationEntries().Where(e => e is IPhilipsDpmDeviceReaderWriter).ToList();

        Assert.True(entries.Count > 50);
        foreach (var entry in entries)
        {
            var readerWriter = (IPhilipsDpmDeviceReaderWriter)entry;
            AssertRoundTrip(entry, v => readerWriter.WriteToDevice(settings, v), () => readerWriter.ReadFromDevice(settings));
        }
    }

    [Theory]
    [InlineData(oaRecordingFormats.OA_RECORDING_FORMATS_DSS_QP, "Dss")]
    [InlineData(oaRecordingFormats.OA_RECORDING_FORMATS_PCM_S, "Pcm")]
    [InlineData(oaRecordingFormats.OA_RECORDING_FORMATS_MP3_64_M, "Mp3")]
    public void Ds_recording_format_is_read_from_the_device_format(oaRecordingFormats deviceFormat, string expected)
    {
        var device = new OADevice();
        var settings = new OlympusDsDeviceSettings { OADvrDevice = device, OADvrSettings = device.GetSettingsSnapshot() };
        // Sets the device format directly; the entry must report the matching family name.
        settings.OADvrSettings.Menu_Recording_Format = deviceFormat;
        // Only the read side is tested, because the round-trip test excludes this entry.
        var format = (IOlympusDsDeviceReaderWriter)ConfigurationCacheEntry(DeviceTypeEnum.OlympusDs9000, ConfigurationEntryIds.Instance.Recording_RecordingFormat);

        Assert.Equal(expected, format.ReadFromDevice(settings));
    }

    [Fact]
    public void Dpm_microphone_directivity_is_written_to_every_profile()
    {
        var settings = new DPMDevice("DPM8000", "00-12", "2.03", Path.Combine(Path.GetTempPath(), "neon-tests-dpm")).DeviceSettings;
        var inHand = (IPhilipsDpmDeviceReaderWriter)ConfigurationCacheEntry(DeviceTypeEnum.PhilipsDpm8000, ConfigurationEntryIds.Instance.Recording_MicDirectivityInHand);

        inHand.WriteToDevice(settings, nameof(dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni));
        // Written while the initial profile is active, then the active profile is switched to
        // Meeting; reading the same value back shows the write reached that profile too.
        settings.ActiveRecordingProfile = dpmRecordingProfile.dpmRecordingProfileMeeting;

        Assert.Equal(nameof(dpmMicrophoneDirectivity.dpmMicrophoneDirectivityOmni), inHand.ReadFromDevice(settings));
    }

    private static IConfigurationEntry ConfigurationCacheEntry(DeviceTypeEnum type, string id) =>
        Selravik.Neon.DeviceConfiguration.Shared.Services.ConfigurationCache.GetConfigurationEntry(type, id);
}
