/*
 * One side awaits WaitForProcessingFinishedAsync while the other calls OnProcessingFinished to
 * release it. Both go through the semaphore passed in at construction.
 */
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public abstract class ViewParameterBase
{
    private readonly ISemaphore _onProcessingFinished;

    protected ViewParameterBase(ISemaphore onProcessingFinished)
    {
        _onProcessingFinished = onProcessingFinished;
    }

    public virtual void OnProcessingFinished()
    {
        _onProcessingFinished.Release();
    }

    public async Task WaitForProcessingFinishedAsync()
    {
        await _onProcessingFinished.WaitForReleaseAsync();
    }
}
