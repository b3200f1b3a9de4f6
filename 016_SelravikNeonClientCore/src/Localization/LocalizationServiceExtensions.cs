/*
 * Lets callers look up localized text by key alone: the lookup uses this library's assembly name
 * as the source unless another assembly is given, and any arguments are applied with
 * string.Format. A count-based helper picks the zero, singular or plural key.
 */
using System.Linq;
using System.Reflection;

namespace Selravik.Neon.Client.Core.Localization;

public static class LocalizationServiceExtensions
{
    private static readonly Assembly s_assembly = Assembly.GetAssembly(typeof(LocalizationServiceExtensions));

    public static string GetLocalizedString(this INeonClientLocalizationService localizationService, string key, params object[] formatArgs)
    {
        return localizationService.GetLocalizedString(s_assembly, key, formatArgs);
    }

    public static string GetLocalizedString(this INeonClientLocalizationService localizationService, Assembly assembly, string key, params object[] formatArgs)
    {
        var localized = localizationService.GetLocalizedValue<string>(key, assembly.GetName().Name);

        // Without arguments the text is returned unchanged, so braces in it are never read as
        // format items.
        if (formatArgs.Any() == false)
        {
            return localized;
        }

        return string.Format(localized, formatArgs);
    }

    public static string GetLocalizedStringNumerous(this INeonClientLocalizationService localizationService, int count, string singularKey, string pluralKey, string zeroKey = null)
    {
        if (count == 0 && zeroKey != null)
        {
            return localizationService.GetLocalizedString(zeroKey);
        }

        if (count == 1)
        {
            return localizationService.GetLocalizedString(singularKey);
        }

        // Plural text is used for zero when there is no zeroKey, for negative counts and for
        // counts above one, with the count passed as format argument {0}. For example, count 3
        // gives string.Format(pluralText, 3).
        return localizationService.GetLocalizedString(pluralKey, count);
    }
}
