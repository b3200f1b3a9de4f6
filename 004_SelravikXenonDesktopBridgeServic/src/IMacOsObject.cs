using System;
using System.Collections.Generic;

namespace Selravik.XenonDesktop.Bridge.Services.MacOS.NativeCode;

/// <summary>
/// A CoreFoundation reference; disposing releases it when it is owned.
/// </summary>
public interface IMacOsObject : IDisposable
{
    nint Handle { get; }

    void TakeOwnership();
}

public interface IMacOsString : IMacOsObject;

public interface IMacOsBoolean : IMacOsObject;

public interface IMacOsNumber : IMacOsObject;

public interface IMacOsRange : IMacOsObject;

public interface IMacOsDictionary : IMacOsObject;

public interface IMacOsArray : IMacOsObject, IEnumerable<nint>
{
    int Length { get; }
}
