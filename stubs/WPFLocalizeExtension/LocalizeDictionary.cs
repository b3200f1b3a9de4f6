// Stand-in for WPFLocalizeExtension's LocalizeDictionary: holds the culture used by LocExtension lookups and, if asked, applies it to the current thread.
using System.Globalization;

namespace WPFLocalizeExtension.Engine;

public class LocalizeDictionary
{
	public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

	private CultureInfo _culture = CultureInfo.CurrentUICulture;

	public bool SetCurrentThreadCulture { get; set; }

	public CultureInfo Culture
	{
		get => _culture;
		set
		{
			_culture = value ?? CultureInfo.InvariantCulture;
			if (SetCurrentThreadCulture)
			{
				Thread.CurrentThread.CurrentCulture = _culture;
				Thread.CurrentThread.CurrentUICulture = _culture;
			}
		}
	}
}
