/*
 * Wraps raw CoreFoundation handles and managed values into IMacOsObject instances; isOwned decides
 * whether disposing releases the handle, and the FromHandle readers accept a null handle.
 */
using Selravik.XenonDesktop.Bridge.Services.MacOS.Types;

namespace Selravik.XenonDesktop.Bridge.Services.MacOS.NativeCode;

public interface IMacOsObjectFactory
{
    IMacOsObject CreateObject(nint handle, bool isOwned);
    IMacOsString CreateString(string value);
    IMacOsBoolean CreateBoolean(bool value);
    IMacOsNumber CreateNumber(int value);
    IMacOsRange CreateRange(Types.Range value);
    IMacOsArray CreateArray(nint? arrayRef);
    IMacOsArray CreateEmptyArray();
    IMacOsDictionary CreateDictionary(nint[] keys, nint[] values);
    bool CreateBoolFromHandle(nint? handle);
    Point? CreatePointFromHandle(nint? handle);
    string? CreateStringFromHandle(nint? handle);
}
