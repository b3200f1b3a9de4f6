/*
 * Exercises three concurrency helpers by their observable timing: the shared keyed lock, a task
 * runner that tracks running keys and logs failures, and a throttler keyed by name. Each test
 * relies on real delays, so its assertions depend on the millisecond values chosen here.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Selravik.Core.Helpers;
using Xunit;
using KeyedLock = Selravik.Core.Helpers.Lock;

namespace Selravik.Core.Tests.Base;

public class ConcurrencyTests
{
    [Fact]
    public async Task LockSerializesEqualGuardsAndTimesOut()
    {
        // A fresh Guid keeps the guard unique, so other tests that use the shared Lock.Instance
        // cannot block this one.
        var guard = "resource-" + Guid.NewGuid();
        Task<IDisposable> waiting;
        using (await KeyedLock.Instance.LockAsync(guard))
        {
            // A new string with the same characters still times out, so the lock treats equal
            // guards as the same key rather than comparing references.
            await Assert.ThrowsAsync<TimeoutException>(() => KeyedLock.Instance.LockAsync(new string(guard.ToCharArray()), TimeSpan.FromMilliseconds(50)));
            // A different guard object is not blocked while the first guard is held.
            using (await KeyedLock.Instance.LockAsync(new object(), TimeSpan.FromMilliseconds(50))) { }
            waiting = KeyedLock.Instance.LockAsync(guard, TimeSpan.FromSeconds(5));
            // The 50 ms pause gives the queued acquisition time to finish if it could; it must
            // still be pending while the outer lock is held.
            await Task.Delay(50);
            Assert.False(waiting.IsCompleted);
        }
        // Leaving the outer using block lets the waiter in, and disposing the waiter frees the
        // guard so the final 50 ms acquisition succeeds.
        using (await waiting) { }
        using (await KeyedLock.Instance.LockAsync(guard, TimeSpan.FromMilliseconds(50))) { }
    }

    [Fact]
    public async Task TaskRunnerTracksRunningKeyAndLogsInsteadOfThrowing()
    {
        var runner = new TaskRunner();
        var logger = new RecordingLogger<ConcurrencyTests>();
        var gate = new TaskCompletionSource();

        // The delegate blocks on the gate, so the key is still registered when it is checked; it
        // then throws after the gate opens.
        var run = runner.RunWithExceptionLogging("job", async () => { await gate.Task; throw new InvalidOperationException("boom"); }, logger);

        Assert.True(runner.HasTaskBeenStarted("job"));
        gate.SetResult();
        // Awaiting the run does not rethrow: the failure ends up as an Error entry containing
        // "boom", and the key is cleared.
        await run;
        Assert.False(runner.HasTaskBeenStarted("job"));
        Assert.Contains(logger.Entries, e => e.Level == LogLevel.Error && e.Message.Contains("boom"));
    }

    [Fact]
    public async Task ThrottlerRunsFirstCallAtOnceAndLastCallAfterTheWindow()
    {
        var calls = new ConcurrentQueue<int>();
        var throttler = new Throttler();

        for (int i = 1; i <= 5; i++)
        {
            // All five calls land inside one 1 s window: only the first runs at once, and after
            // the window only the last value, 5, runs, so 2, 3 and 4 are dropped.
            throttler.InvokeThrottledFunction(i, x => { calls.Enqueue(x); return x; }, "key", TimeSpan.FromSeconds(1));
        }

        Assert.Equal(new[] { 1 }, calls);
        await Task.Delay(3000);
        Assert.Equal(new[] { 1, 5 }, calls);
        // Reusing "key" with a string function and a different window throws
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => throttler.InvokeThrottledFunction("a", x => x, "key", TimeSpan.FromMilliseconds(300)));
    }
}
