// Stand-in for CoreFoundation.CFString, CFArray and CFRange of the .NET-for-macOS framework (Microsoft.macOS):
// a compile stand-in that calls the CoreFoundation framework itself, so it cannot run off macOS.
// Only the members 004 calls.
using System.Runtime.InteropServices;
using ObjCRuntime;

namespace CoreFoundation;

[StructLayout(LayoutKind.Sequential)]
public struct CFRange
{
    private readonly nint _location;
    private readonly nint _length;

    public CFRange(long location, long length)
    {
        _location = (nint)location;
        _length = (nint)length;
    }

    public long Location => _location;

    public long Length => _length;
}

/// <summary>
/// This stub has no finalizer, so an undisposed instance keeps its CoreFoundation reference, unlike
/// .NET for macOS, where the NativeObject finalizer releases it.
/// </summary>
public class CFString : IDisposable
{
    private const string CoreFoundationFramework = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    [DllImport(CoreFoundationFramework, CharSet = CharSet.Unicode)]
    private static extern nint CFStringCreateWithCharacters(nint allocator, string chars, nint numChars);

    [DllImport(CoreFoundationFramework)]
    private static extern nint CFStringGetLength(nint theString);

    [DllImport(CoreFoundationFramework)]
    private static extern void CFStringGetCharacters(nint theString, CFRange range, [Out] char[] buffer);

    [DllImport(CoreFoundationFramework)]
    internal static extern void CFRelease(nint cf);

    /// <summary>
    /// A null value throws NullReferenceException here, unlike .NET for macOS, which throws
    /// ArgumentNullException.
    /// </summary>
    public CFString(string value)
    {
        Handle = CFStringCreateWithCharacters(IntPtr.Zero, value, value.Length);
    }

    public NativeHandle Handle { get; private set; }

    public void Dispose()
    {
        if (Handle != IntPtr.Zero)
            CFRelease(Handle);
        Handle = IntPtr.Zero;
    }

    public static string? FromHandle(NativeHandle handle, bool releaseHandle)
    {
        if (handle == IntPtr.Zero)
            return null;
        var buffer = new char[CFStringGetLength(handle)];
        CFStringGetCharacters(handle, new CFRange(0, buffer.Length), buffer);
        if (releaseHandle)
            CFRelease(handle);
        return new string(buffer);
    }
}

public class CFArray
{
    private const string CoreFoundationFramework = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    [DllImport(CoreFoundationFramework)]
    private static extern nint CFArrayGetCount(nint theArray);

    [DllImport(CoreFoundationFramework)]
    private static extern nint CFArrayGetValueAtIndex(nint theArray, nint index);

    public static T[]? ArrayFromHandleFunc<T>(NativeHandle handle, Func<NativeHandle, T> createObject, bool releaseHandle)
    {
        if (handle == IntPtr.Zero)
            return null;
        var items = new T[CFArrayGetCount(handle)];
        for (int i = 0; i < items.Length; i++)
            items[i] = createObject(CFArrayGetValueAtIndex(handle, i));
        if (releaseHandle)
            CFString.CFRelease(handle);
        return items;
    }
}
