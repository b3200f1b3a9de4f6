/*
 * A release plus an awaitable wait, with a cancellable event raised before waiting.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Messaging
{
    public interface ISemaphore
    {
        void Release();

        Task WaitForReleaseAsync();

        event EventHandler<CancelEventArgs> BeforeWaitForRelease;
    }
}
