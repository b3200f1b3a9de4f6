/*
 * Base for settings providers that load settings through a TService and keep them in an
 * ICachedDataProvider; subclasses supply only the loading step. GetSettingsAsync and
 * GetCachedSettingsAsync pass through to the cached provider's GetDataAsync and
 * GetCachedDataAsync.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Core.Services
{
    public abstract class SettingsProviderBase<TSettings, TService> : ISettingsProvider<TSettings> where TSettings : class
    {
        private readonly ICachedDataProvider<TSettings, TService> _cachedDataProvider;

        protected SettingsProviderBase(
            ICachedDataProvider<TSettings, TService> cachedDataProvider)
        {
            _cachedDataProvider = cachedDataProvider;
            // Hands the loader to the cached provider during construction, before any subclass
            // constructor body has run.
            _cachedDataProvider.Initialize(GetSettingsAsync);
        }

        /// <summary>
        /// This convenience constructor builds a CachedDataProvider from the service provider and
        /// chains to the constructor above.
        /// </summary>
        protected SettingsProviderBase(IServiceProvider serviceProvider) : this(new CachedDataProvider<TSettings, TService>(serviceProvider))
        {
        }

        protected abstract Task<TSettings> GetSettingsAsync(TService service);
        
        public async Task<TSettings> GetSettingsAsync()
        {
            return await _cachedDataProvider.GetDataAsync();
        }

        public async Task<TSettings> GetCachedSettingsAsync()
        {
            return await _cachedDataProvider.GetCachedDataAsync();
        }
    }
}
