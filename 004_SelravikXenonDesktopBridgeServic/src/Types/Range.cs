namespace Selravik.XenonDesktop.Bridge.Services.MacOS.Types;

/// <summary>
/// A text range as CoreFoundation counts it (CFRange): start index and length.
/// </summary>
public record Range(long Start, long Length);
