/*
 * Waits for a time span and completes normally when cancelled, swallowing TaskCanceledException;
 * callers must check the token themselves to tell a cancelled wait from a finished one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public class TaskDelayer:ITaskDelayer
{
    public async Task DelayAsync(TimeSpan timeSpan)
    {
        await DelayAsync(timeSpan, CancellationToken.None);
    }

    public async Task DelayAsync(TimeSpan timeSpan, CancellationToken cancellationToken)
    {
        try
        {
            await Task.Delay(timeSpan, cancellationToken);
        }
        catch (TaskCanceledException)
        {
        }
    }
}
