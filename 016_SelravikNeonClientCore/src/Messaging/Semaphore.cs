/*
 * A one-shot signal over SemaphoreSlim that starts at zero with a cap of one. Release opens it
 * once, and each wait consumes that opening.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Messaging;

public class Semaphore : ISemaphore
{
    private const int MaxCount = 1;

    public event EventHandler<CancelEventArgs> BeforeWaitForRelease;

    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(0, MaxCount);

    public void Release()
    {
        // Extra releases while the signal is already open are dropped instead of exceeding the
        // cap, which SemaphoreSlim would reject with SemaphoreFullException.
        if (_semaphore.CurrentCount < MaxCount)
        {
            _semaphore.Release();
        }
    }

    public async Task WaitForReleaseAsync()
    {
        var cancellationEvent = new CancelEventArgs();
        BeforeWaitForRelease?.Invoke(this, cancellationEvent);

        // A BeforeWaitForRelease handler that sets Cancel makes the call return at once without
        // waiting.
        if (cancellationEvent.Cancel)
        {
            await Task.CompletedTask;
            return;
        }

        await _semaphore.WaitAsync();
    }
}
