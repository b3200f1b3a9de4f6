/*
 * Wraps a fixed settings object in ISettingsProvider, for settings that are known up front and
 * never reload.
 */
using System.Threading.Tasks;

namespace Selravik.Core.Services;

public static class SettingsProvider
{
    public static ISettingsProvider<TSettings> Create<TSettings>(
        TSettings settings)
    {
        return new StaticSettingsProvider<TSettings>(settings);
    }

    private class StaticSettingsProvider<TSettings> : ISettingsProvider<TSettings>
    {
        private readonly Task<TSettings> _settings;

        public StaticSettingsProvider(
            TSettings settings)
        {
            // The completed task is built once, so both methods return the same task and the same
            // settings object on every call, null included.
            _settings = Task.FromResult(settings);
        }

        
        public Task<TSettings> GetSettingsAsync()
        {
            return GetCachedSettingsAsync();
        }

        public Task<TSettings> GetCachedSettingsAsync()
        {
            return _settings;
        }
    }
}
