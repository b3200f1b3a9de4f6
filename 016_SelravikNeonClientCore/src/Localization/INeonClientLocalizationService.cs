using System.Globalization;

namespace Selravik.Neon.Client.Core.Localization
{
    /// <summary>
    /// This service is only used for a simple localization in the Neon.Client only.
    /// All resources in Neon.Client.Core are static and always use the culture of the framework resources !!!
    /// </summary>
    public interface INeonClientLocalizationService
    {
        /// <summary>
        /// T is the expected type of the resource stored under key in the named assembly.
        /// </summary>
        T GetLocalizedValue<T>(string key, string assemblyName);

        /// <summary>
        /// Affects only lookups through this service.
        /// </summary>
        void SetCulture(CultureInfo cultureInfo);
    }
}
