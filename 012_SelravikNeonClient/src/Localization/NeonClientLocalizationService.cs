/*
 * Picks the UI culture from saved settings, falling back to the current UI culture, and hands it
 * to the WPFLocalizeExtension dictionary. Lookups then resolve through LocExtension. SetCulture
 * swaps the culture at runtime.
 */
using System.Globalization;
using System.Windows.Data;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Settings;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace Selravik.Neon.Client.Localization;

public class NeonClientLocalizationService : INeonClientLocalizationService
{
	private CultureInfo _currentCulture;

	public NeonClientLocalizationService(ISettingsManager settingsManager)
	{
		if (!settingsManager.TryGetCulture(out _currentCulture))
		{
			_currentCulture = CultureInfo.CurrentUICulture;
		}
		LocalizeDictionary.Instance.SetCurrentThreadCulture = true;
		LocalizeDictionary.Instance.Culture = _currentCulture;
	}

	public T GetLocalizedValue<T>(string key, string assemblyName)
	{
		// Builds a key like "App:Localization:Title" for assembly "App" and key "Title". With no
		// converter and no parameter, the stored value comes back as it is.
		return LocExtension.GetLocalizedValue<T>(assemblyName + ":Localization:" + key, (IValueConverter)null, (object)null);
	}

	public void SetCulture(CultureInfo cultureInfo)
	{
		_currentCulture = cultureInfo;
		LocalizeDictionary.Instance.Culture = cultureInfo;
	}
}
