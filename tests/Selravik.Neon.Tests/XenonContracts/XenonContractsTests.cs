/*
 * Tests a desktop bridge token service and the mappings between model values and their API
 * versions. The token tests share a fixed, settable clock and one RSA key. Each assertion creates
 * a new service, so the single-use rule is expected to hold across separate service instances. The
 * mapping tests check enum round trips, reading the operating system from its description, hotkey
 * display text and language parsing.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Xenon.Web.Contracts.DesktopApi.V1.Settings.MicrophoneButton;
using Selravik.Xenon.Web.Contracts.DesktopBridge;
using Selravik.Xenon.Web.Contracts.Helpers;
using Selravik.Xenon.Web.Contracts.MobileApi.V1.Recording;
using Selravik.Xenon.Web.Contracts.Models.DesktopSettings;
using Selravik.Xenon.Web.Contracts.Models.Monitoring;
using Selravik.Xenon.Web.Contracts.Models.Recording;
using Selravik.Xenon.Web.Contracts.Types;
using Xunit;
using OperatingSystem = Selravik.Xenon.Web.Contracts.Types.OperatingSystem;

namespace Selravik.Neon.Tests.XenonContracts;

public class DesktopBridgeAuthenticationTests
{
    /// <summary>
    /// The time is a public mutable field so a test can move it forward, and both interface methods
    /// return that same value.
    /// </summary>
    private sealed class Clock : INowProvider
    {
        public DateTime Now = new(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        public DateTimeOffset GetUtcNow() => Now;
        public DateTime GetUtcNowWithoutOffset() => Now;
    }

    /// <summary>
    /// xUnit builds a new class instance per test, so each test gets its own clock and key.
    /// </summary>
    private readonly Clock _clock = new();
    private readonly RSA _key = RSA.Create(2048);
    private XenonDesktopBridgeAuthenticationService Service() => new(_clock, NullLogger<XenonDesktopBridgeAuthenticationService>.Instance);

    [Fact]
    public void A_token_is_accepted_once_for_its_client()
    {
        var token = Service().CreateToken("desktop-1", _key);

        Assert.True(Service().IsXenonDesktopBridgeAuthenticationHeaderSet(token));
        // A token shown with the wrong client id is refused without being used up, since the next
        // line still accepts it.
        Assert.False(Service().IsTokenValid(token, "desktop-2", _key));
        Assert.True(Service().IsTokenValid(token, "desktop-1", _key));
        // The same token presented a second time is refused.
        Assert.False(Service().IsTokenValid(token, "desktop-1", _key));
    }

    [Fact]
    public void An_expired_token_is_refused()
    {
        var token = Service().CreateToken("desktop-1", _key);
        // An hour after creation is expected to fall outside the token's lifetime.
        _clock.Now = _clock.Now.AddMinutes(60);

        Assert.False(Service().IsTokenValid(token, "desktop-1", _key));
    }

    [Fact]
    public void A_tampered_or_foreign_token_is_refused()
    {
        var token = Service().CreateToken("desktop-1", _key);
        // A token is the scheme prefix followed by a base64 payload and a signature, separated by
        // a dot.
        var parts = token.Substring("XenonDesktopBridge ".Length).Split('.');
        // Changes an hour in the payload text but keeps the old signature.
        var payload = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0])).Replace("T13:", "T14:");
        var tampered = "XenonDesktopBridge " + Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)) + "." + parts[1];

        // The replacement changes nothing if the payload lacks that text, so this check keeps the
        // test from passing without any tampering.
        Assert.NotEqual(token, tampered);
        Assert.False(Service().IsTokenValid(tampered, "desktop-1", _key));
        // Same token, checked against an unrelated key.
        Assert.False(Service().IsTokenValid(token, "desktop-1", RSA.Create(2048)));
        // The right parts under another scheme name, then an extra dot segment, must both be
        // refused.
        Assert.False(Service().IsTokenValid("Bearer " + parts[0] + "." + parts[1], "desktop-1", _key));
        Assert.False(Service().IsTokenValid(token + ".x", "desktop-1", _key));
    }
}

public class XenonMappingTests
{
    /// <summary>
    /// Sends every value of the model enum to its DTO and back, and fails on any value that does
    /// not return unchanged.
    /// </summary>
    private static void AssertRoundTrip<TModel, TDto>(Func<TModel, TDto> toDto, Func<TDto, TModel> fromDto) where TModel : struct, Enum =>
        Assert.All(Enum.GetValues<TModel>(), v => Assert.Equal(v, fromDto(toDto(v))));

    [Fact]
    public void Enums_round_trip_through_their_api_versions()
    {
        AssertRoundTrip<ButtonAction, ButtonActionV1>(v => v.ToButtonActionV1(), v => v.ToButtonAction());
        AssertRoundTrip<PreferredMicrophoneType, PreferredMicrophoneTypeV1>(v => v.ToPreferredMicrophoneTypeV1(), v => v.ToPreferredMicrophoneType());
        AssertRoundTrip<RecordingType, RecordingTypeV1>(v => v.ToRecordingTypeV1(), v => v.ToRecordingType());
        AssertRoundTrip<RecordingState, RecordingStateV1>(v => v.ToRecordingStateV1(), v => v.ToRecordingState());
        // The DTO side is nullable, so the model value is cast to nullable to reach the extension,
        // and the result is unwrapped.
        AssertRoundTrip<SpeechRecognitionType, SpeechRecognitionTypeV1?>(v => ((SpeechRecognitionType?)v).ToSpeechRecognitionTypeV1(), v => v.ToSpeechRecognitionType()!.Value);
        // The DTO's Unknown value has no model counterpart, so mapping it back throws.
        Assert.Throws<ArgumentOutOfRangeException>(() => ButtonActionV1.Unknown.ToButtonAction());
    }

    [Theory]
    [InlineData("Microsoft Windows 10.0.19045", OperatingSystemType.Windows)]
    [InlineData("Darwin 23.1.0", OperatingSystemType.macOS)]
    [InlineData("Linux 6.1", OperatingSystemType.Linux)]
    [InlineData("FreeBSD", OperatingSystemType.Unknown)]
    public void Desktop_operating_system_is_read_from_its_description(string description, OperatingSystemType expected) =>
        Assert.Equal(expected, OperatingSystemTypeMappings.FromStringForDesktop(description));

    [Fact]
    public void Hotkeys_and_languages_are_shown_and_read()
    {
        var hotkeys = new HotkeysModel { ControlKey = true, OptionOrAltKey = true, CommandOrWindowsKey = true, KeyCode = "K" };
        // Modifiers appear in a fixed order that differs from the property order, with names
        // chosen by operating system.
        Assert.Equal("Ctrl + Windows + Alt + K", hotkeys.ToDisplayValue(OperatingSystem.Windows));
        Assert.Equal("Ctrl + Cmd + Option + K", hotkeys.ToDisplayValue(OperatingSystem.Mac));
        // A region suffix still resolves to its language, while an unsupported language throws.
        Assert.Equal(XenonLanguage.DE, XenonLanguageFactory.FromString("de-CH"));
        Assert.Throws<InvalidOperationException>(() => XenonLanguageFactory.FromString("es"));
    }
}
