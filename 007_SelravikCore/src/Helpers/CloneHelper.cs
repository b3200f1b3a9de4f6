/*
 * Deep-copies objects by serializing them to JSON with Newtonsoft.Json and reading them back, then
 * optionally applies modification callbacks to each copy. Only members the serializer writes and
 * can set again survive the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Selravik.Core.Helpers;

public static class CloneHelper
{
    public static T Clone<T>(T obj) where T : class
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
    }

    public static T Clone<T>(T value, params Action<T>[] modifications) where T : class
    {
        var clone = Clone(value);

        // Modifications run in the order given and each acts on the clone, so the source object is
        // left unchanged by them.
        foreach (var modifier in modifications)
        {
            modifier(clone);
        }

        return clone;
    }

    public static T CloneIfNotNull<T>(T value, params Action<T>[] modifications) where T : class
    {
        // Returning null early means modifiers are never handed a null clone.
        if (value == null)
        {
            return null;
        }

        return Clone(value, modifications);
    }

    public static List<T> Clone<T>(List<T> values, params Action<T>[] modifications) where T : class
    {
        return (Clone(values.AsEnumerable(), modifications)).ToList();
    }

    public static T[] Clone<T>(IEnumerable<T> values, params Action<T>[] modifications) where T : class
    {
        // Each element is cloned separately and gets the same modifications; a null sequence
        // throws ArgumentNullException from Select.
        return values.Select(x => Clone(x, modifications)).ToArray();
    }
}
