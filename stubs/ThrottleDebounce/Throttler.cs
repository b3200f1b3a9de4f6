// Stand-in for the ThrottleDebounce library (not served here): only the members Selravik.Core calls.
using System;
using System.Threading;

namespace ThrottleDebounce;

public static class Throttler
{
    /// <summary>
    /// Runs func at most once per wait: at the start of a window when leading, and with the last
    /// arguments of the window at its end when trailing.
    /// </summary>
    public static RateLimitedFunc<T1, TResult> Throttle<T1, TResult>(Func<T1, TResult> func, TimeSpan wait, bool leading = true, bool trailing = true)
        => new(func, wait, leading, trailing);
}

public sealed class RateLimitedFunc<T1, TResult>
{
    private readonly Func<T1, TResult> _func;
    private readonly TimeSpan _wait;
    private readonly bool _leading;
    private readonly bool _trailing;
    private readonly object _gate = new();
    private Timer? _window;
    private bool _hasPending;
    private T1 _pendingArg = default!;
    private TResult? _lastResult;

    internal RateLimitedFunc(Func<T1, TResult> func, TimeSpan wait, bool leading, bool trailing)
    {
        _func = func;
        _wait = wait;
        _leading = leading;
        _trailing = trailing;
    }

    /// <summary>
    /// Returns the result of the call that ran (or the last one that ran before).
    /// </summary>
    public TResult? Invoke(T1 arg1)
    {
        lock (_gate)
        {
            if (_window == null)
            {
                _window = new Timer(OnWindowEnd, null, _wait, Timeout.InfiniteTimeSpan);
                if (_leading)
                {
                    return _lastResult = _func(arg1);
                }
            }
            if (_trailing)
            {
                _hasPending = true;
                _pendingArg = arg1;
            }
            return _lastResult;
        }
    }

    private void OnWindowEnd(object? state)
    {
        lock (_gate)
        {
            if (_hasPending)
            {
                _hasPending = false;
                var arg = _pendingArg;
                _pendingArg = default!;
                // the trailing call opens a new window, so calls stay at least wait apart
                _window?.Change(_wait, Timeout.InfiniteTimeSpan);
                _lastResult = _func(arg);
            }
            else
            {
                _window?.Dispose();
                _window = null;
            }
        }
    }
}
