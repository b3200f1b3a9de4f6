// Stand-in for WPFLocalizeExtension's LocExtension ({lex:Loc <key>} in XAML, GetLocalizedValue in code): finds the resx "<Dictionary>" embedded in "<Assembly>" and reads "<Key>" in LocalizeDictionary's culture.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Data;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions;

public class LocExtension : MarkupExtension
{
	public LocExtension()
	{
	}

	public LocExtension(string key)
	{
		Key = key;
	}

	public string Key { get; set; }

	/// <summary>
	/// This stub reads the value once, at load; the library's LocExtension updates its target again
	/// when the culture changes.
	/// </summary>
	public override object ProvideValue(IServiceProvider serviceProvider) => GetLocalizedValue<object>(Key, null, null);

	private static readonly ConcurrentDictionary<string, ResourceManager> s_managers = new();

	public static T GetLocalizedValue<T>(string key, IValueConverter converter, object converterParameter)
	{
		var parts = key.Split(':');
		// The library also accepts shorter keys and fills in a default assembly and dictionary;
		// this stub throws for them.
		if (parts.Length != 3)
		{
			throw new ArgumentException($"Key '{key}' is not of the form <Assembly>:<Dictionary>:<Key>.", nameof(key));
		}

		var culture = LocalizeDictionary.Instance.Culture;
		var value = s_managers.GetOrAdd(parts[0] + ":" + parts[1], _ => CreateManager(parts[0], parts[1])).GetObject(parts[2], culture);
		if (converter != null)
		{
			value = converter.Convert(value, typeof(T), converterParameter, culture);
		}
		return value is T result ? result : default;
	}

	private static ResourceManager CreateManager(string assemblyName, string dictionary)
	{
		var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName) ?? Assembly.Load(assemblyName);
		var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + dictionary + ".resources", StringComparison.Ordinal))
			?? throw new MissingManifestResourceException($"No resource dictionary '{dictionary}' in assembly '{assemblyName}'.");
		return new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
	}
}
