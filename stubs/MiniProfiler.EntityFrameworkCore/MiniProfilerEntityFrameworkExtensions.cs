// Stand-in for MiniProfiler.EntityFrameworkCore (not served here): AddEntityFramework records every EF Core
// command as a "sql" custom timing of the current MiniProfiler, listening to EF Core's diagnostic events.
using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using StackExchange.Profiling;
using StackExchange.Profiling.Internal;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class MiniProfilerEntityFrameworkExtensions
    {
        public static IMiniProfilerBuilder AddEntityFramework(this IMiniProfilerBuilder builder)
        {
            DiagnosticListener.AllListeners.Subscribe(new EfCommandObserver());
            return builder;
        }

        private sealed class EfCommandObserver : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object?>>
        {
            private readonly ConcurrentDictionary<Guid, CustomTiming> _timings = new();

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == DbLoggerCategory.Name)
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object?> value)
            {
                if (value.Key == RelationalEventId.CommandExecuting.Name && value.Value is CommandEventData executing)
                {
                    var timing = MiniProfiler.Current?.CustomTiming("sql", executing.Command.CommandText, executing.ExecuteMethod.ToString());
                    if (timing != null)
                        _timings[executing.CommandId] = timing;
                }
                else if ((value.Key == RelationalEventId.CommandExecuted.Name || value.Key == RelationalEventId.CommandError.Name)
                         && value.Value is CommandEndEventData ended && _timings.TryRemove(ended.CommandId, out var timing))
                {
                    if (ended is CommandErrorEventData)
                        timing.Errored = true;
                    // A reader command's timing stops here, when execution returns, unlike
                    // MiniProfiler.EntityFrameworkCore, which only marks the first fetch then and
                    // stops the timing when the data reader is disposed.
                    timing.Stop();
                }
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
