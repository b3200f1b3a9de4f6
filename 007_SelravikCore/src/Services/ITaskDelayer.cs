/*
 * Declares awaitable delays for a time span, with an overload that takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selravik.Core.Services
{
    public interface ITaskDelayer
    {
        Task DelayAsync(TimeSpan timeSpan);
        Task DelayAsync(TimeSpan timeSpan, CancellationToken cancellationToken);
    }
}
