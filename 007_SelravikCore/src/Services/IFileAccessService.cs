/*
 * Contract for waiting up to a timeout for access to a file, reporting the outcome as a bool
 * through optional log callbacks.
 */
using System;

namespace Selravik.Core.Services;

public interface IFileAccessService
{
    bool WaitForFileAccess(string fileName, TimeSpan timeout, Action<string>? logInfo = null, Action<string>? logError = null);
}
