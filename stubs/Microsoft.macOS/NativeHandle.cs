// Stand-in for ObjCRuntime.NativeHandle of the .NET-for-macOS framework (Microsoft.macOS): a compile stand-in,
// it cannot run off macOS. Only the members 004 calls.
namespace ObjCRuntime;

public readonly struct NativeHandle
{
    private readonly nint _handle;

    public NativeHandle(nint handle)
    {
        _handle = handle;
    }

    public static implicit operator nint(NativeHandle value) => value._handle;

    public static implicit operator NativeHandle(nint value) => new(value);
}
