/*
 * Returns a culture's display name as rendered in another UI culture, by switching
 * CurrentUICulture temporarily and restoring the previous value in finally.
 */
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace Selravik.Core.Helpers;

public static class CultureInfoHelper
{
    public static string GetCultureInfoDisplayLanguage(string cultureInfo, string displayLanguageCultureInfo,
        ILogger logger)
    {
        string result;
        var currentThreadCultureInfo = CultureInfo.CurrentUICulture;
        try
        {
            // An unknown display language also throws CultureNotFoundException here and lands in
            // the same catch, so the input name is returned unchanged.
            CultureInfo.CurrentUICulture = new CultureInfo(displayLanguageCultureInfo);
            result = CultureInfo.CreateSpecificCulture(cultureInfo).DisplayName;
        }
        catch (CultureNotFoundException exc)
        {
            logger.LogError(exc, "SR Language is not a valid culture:" + cultureInfo);
            result = cultureInfo;
        }
        finally
        {
            CultureInfo.CurrentUICulture = currentThreadCultureInfo;
        }

        return result;
    }
}
