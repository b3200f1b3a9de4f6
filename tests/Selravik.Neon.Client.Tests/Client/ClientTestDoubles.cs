using System;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.Tests.Client
{
    /// <summary>Runs UI work at once on the calling thread (no WPF dispatcher under Mono).</summary>
    internal class InlineDispatcher : IWpfDispatcher
    {
        public Task InvokeAsync(Action action)
        {
            action();
            return Task.CompletedTask;
        }
    }

    /// <summary>Answers each text with its resource key (the resx lookup goes through WPF).</summary>
    internal class KeyLocalization : INeonClientLocalizationService
    {
        public T GetLocalizedValue<T>(string key, string assemblyName) => (T)(object)key;
        public void SetCulture(System.Globalization.CultureInfo cultureInfo) { }
    }

    internal class NoDelay : ITaskDelayer
    {
        public Task DelayAsync(TimeSpan timeSpan) => Task.CompletedTask;
        public Task DelayAsync(TimeSpan timeSpan, CancellationToken cancellationToken) => Task.CompletedTask;
    }
}
