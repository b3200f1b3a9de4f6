/*
 * Takes a row key and its changed fields as a JSON object string, which TryGetValue reads by
 * case-insensitive name.
 */
using Newtonsoft.Json;
using Selravik.Core.Helpers;

namespace Selravik.Core.DevExpress.Models;

public class UpdateDataModel
{
    public int Key { get; set; }

    private string _values = "";

    private DictionaryWithCaseInsensitiveStringKey<object>? _valuesAsDict;

    public string? Values
    {
        get => _values;
	    set
	    {
	        _values = value!;
	        // Null or empty clears the parsed fields, so every lookup then returns false.
	        if (!string.IsNullOrEmpty(_values))
	        {
                var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(Values!);
                _valuesAsDict = new(dict!);
	        }
	        else
	        {
	            _valuesAsDict = null;
	        }
	    }
    }

    public bool TryGetValue<T>(string fieldName, out T? value)
    {
        value = default;

        if (_valuesAsDict == null)
        {
            return false;
        }

        object? val;
        // A missing field and a field sent as JSON null both leave val null.
        _valuesAsDict.TryGetValue(fieldName, out val);

        if (val == null)
        {
            return false;
        }

        // For example, Json.NET parses 5 as a long, and this turns it into int 5; values that
        // cannot be converted throw.
        value = (T)Convert.ChangeType(val, typeof(T));

        return true;
    }
}
