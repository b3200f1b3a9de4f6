/*
 * Abstracts native macOS Accessibility and process calls behind an interface; the AX calls report
 * an AxError and return results through out handles, while the creating calls return IMacOsObject
 * wrappers whose disposal governs release.
 */
using Selravik.XenonDesktop.Bridge.Services.MacOS.Types;
using Range = Selravik.XenonDesktop.Bridge.Services.MacOS.Types.Range;

namespace Selravik.XenonDesktop.Bridge.Services.MacOS.NativeCode;

public interface IMacOsApiFacade
{
    IMacOsObject AxUiElementCreateApplication(int pid);
    IMacOsObject AxUIElementCreateSystemWide();
    /// <summary>
    /// Under CoreFoundation's create rule, handles returned by Copy calls belong to the caller and
    /// must be released.
    /// </summary>
    AxError AxUIElementCopyAttributeNames(nint element, out nint value);
    AxError AxUiElementCopyAttributeValue(nint element, nint attribute, out nint value);
    AxError AxUIElementIsAttributeSettable(nint element, nint attribute, out nint value);
    AxError AxUiElementSetAttributeValue(nint element, nint attribute, nint value);
    bool AxValueGetRange(nint ptr, AXValueType theType, out Range value);
    IMacOsObject AxValueCreate(AXValueType theType, nint value);
    nint GetFrontProcess(ref ProcessSerialNumber psn);
    OSStatus SetFrontProcess(ref ProcessSerialNumber psn);
    nint GetProcessPID(ref ProcessSerialNumber psn, out int pid);
    OSStatus GetProcessForPID(int pid, out ProcessSerialNumber psn);
    string GetExecutablePathForPID(int pid);
}
