using System.Runtime.InteropServices;

namespace Selravik.XenonDesktop.Bridge.Services.MacOS.Types;

// Native value types of CoreFoundation, Accessibility and the Process Manager, laid out as the frameworks declare them.

/// <summary>CFNumberType (a CFIndex).</summary>
public enum CfNumberType : long
{
    kCFNumberSInt32Type = 3,
    kCFNumberCharType = 7
}

/// <summary>AXValueType (a UInt32).</summary>
public enum AXValueType : uint
{
    Illegal = 0,
    CGPoint = 1,
    CGSize = 2,
    CGRect = 3,
    CFRange = 4,
    AXError = 5
}

/// <summary>AXError (an SInt32).</summary>
public enum AxError
{
    Success = 0,
    Failure = -25200,
    IllegalArgument = -25201,
    InvalidUIElement = -25202,
    InvalidUIElementObserver = -25203,
    CannotComplete = -25204,
    AttributeUnsupported = -25205,
    ActionUnsupported = -25206,
    NotificationUnsupported = -25207,
    NotImplemented = -25208,
    NotificationAlreadyRegistered = -25209,
    NotificationNotRegistered = -25210,
    APIDisabled = -25211,
    NoValue = -25212,
    ParameterizedAttributeUnsupported = -25213,
    NotEnoughPrecision = -25214
}

/// <summary>OSStatus (an SInt32); zero is noErr.</summary>
public enum OSStatus
{
    NoErr = 0
}

[StructLayout(LayoutKind.Sequential)]
public struct CgPoint
{
    public double X;
    public double Y;
}

[StructLayout(LayoutKind.Sequential)]
public struct ProcessSerialNumber
{
    public uint HighLongOfPSN;
    public uint LowLongOfPSN;
}
