/*
 * Tests firmware contract helpers: reading the version tag of a DPM 8000 firmware header, and
 * mapping device type GUIDs to firmware families, mobility and display names. Header builds a
 * buffer of 20 zero bytes, the UTF-8 tag plus version, and 16 trailing zero bytes, so the tag
 * starts at offset 20.
 */
using System.Text;
using Selravik.Neon.Web.Contracts.Devices;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Types;
using Xunit;

namespace Selravik.Neon.Tests.WebContracts;

public class NeonWebContractsTests
{
    private static byte[] Header(string tag, string version) =>
        new byte[20].Concat(Encoding.UTF8.GetBytes(tag + version)).Concat(new byte[16]).ToArray();

    [Fact]
    public void Dpm8000_firmware_header_gives_the_version()
    {
        var header = Header("Version:", "0217");

        Assert.True(Dpm8000SeriesParser.HasVersionTag(header));
        // The digits "0217" come out as "2.017": the expected text has the first digit before the
        // dot and the remaining three digits after it.
        Assert.Equal("2.017", Dpm8000SeriesParser.GetFirmwareVersion(header));
        // One changed tag character, or a ten-byte buffer too short to hold the tag, gives no
        // version tag.
        Assert.False(Dpm8000SeriesParser.HasVersionTag(Header("Versio_:", "0217")));
        Assert.False(Dpm8000SeriesParser.HasVersionTag(new byte[10]));
    }

    [Fact]
    public void Unknown_device_type_has_no_firmware_family_and_counts_as_stationary()
    {
        var unknown = Guid.NewGuid();
        // An unknown GUID has no firmware family and throws, yet still counts as stationary and
        // has no name.
        Assert.Throws<InvalidOperationException>(() => unknown.GetFirmwareDeviceType());
        Assert.True(unknown.IsStationary());
        Assert.Null(unknown.GetDeviceTypeName());
    }

    /// <summary>
    /// Pairs each identifier with its firmware family and whether it counts as mobile.
    /// </summary>
    public static TheoryData<Guid, FirmwareDeviceType, bool> Families => new()
    {
        { DeviceTypeIdentifier.DPM8200, FirmwareDeviceType.PhilipsDPM8000Series, true },
        { DeviceTypeIdentifier.DS9100, FirmwareDeviceType.OmSystemDS9100, true },
        { DeviceTypeIdentifier.DS9500, FirmwareDeviceType.OlympusDS9500, true },
        { DeviceTypeIdentifier.RecMic4010N, FirmwareDeviceType.OmSystemRecMic, false },
        { DeviceTypeIdentifier.RecMic4110, FirmwareDeviceType.OlympusRecMic, false },
        { DeviceTypeIdentifier.SpeechMike3610Rev2, FirmwareDeviceType.PhilipsSpeechMikePremiumRev2, false },
        { DeviceTypeIdentifier.SpeechMike4010, FirmwareDeviceType.PhilipsSpeechMikePremiumAir, false },
    };

    [Theory, MemberData(nameof(Families))]
    public void Device_types_map_to_their_firmware_family_and_back(Guid deviceType, FirmwareDeviceType family, bool mobile)
    {
        Assert.Equal(family, deviceType.GetFirmwareDeviceType());
        Assert.Contains(deviceType, family.GetDeviceTypeIdentifiers());
        Assert.Equal(mobile, deviceType.IsMobile());
        Assert.False(string.IsNullOrEmpty(deviceType.GetDeviceTypeName()));
    }

    [Fact]
    public void Every_device_type_lies_in_exactly_one_family()
    {
        // OlympusDS7000 is left out; across the other families all 28 identifiers must be
        // distinct, so no device type sits in two families.
        var all = Enum.GetValues<FirmwareDeviceType>().Where(f => f != FirmwareDeviceType.OlympusDS7000).SelectMany(f => f.GetDeviceTypeIdentifiers()).ToList();
        Assert.Equal(all.Count, all.Distinct().Count());
        Assert.Equal(28, all.Count);
    }
}
