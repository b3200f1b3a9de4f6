/*
 * Contract for acquiring an asynchronous lock on a guard object, optionally bounded by a timeout,
 * returning an IDisposable handle.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Helpers;

public interface ILock
{
    Task<IDisposable> LockAsync(object guard, TimeSpan timeout);

    Task<IDisposable> LockAsync(object guard);
}
