using Selravik.Core.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Selravik.Core.Helpers
{
    public static class TruncateHelper
    {
        /// <summary>
        /// Caches the property list per type, so reflection runs once for each T.
        /// </summary>
        static readonly ConcurrentDictionary<Type, List<(PropertyInfo Property, int MaxLength)>> _cache = new();

        /// <summary>
        /// For given object, truncates all string properties that carry a MaxLength or StringLength DataAnnotation
        /// attribute to the smallest length given there. Also returns the given object to allow chaining.
        ///
        /// This function is useful to protect a database against overly long inputs being stored into the db 
        /// e.g. when using older data sets for testing.
        /// </summary>
        public static T TruncateProperties<T>(T t)
        {
            // The static type T is used, not the runtime type, so properties added in subclasses
            // are not truncated.
            if (t == null) return t;
            
            var properties = GetStringPropertiesWithMaxLengthAttributes<T>();

            foreach (var (Property, MaxLength) in properties)
            {
                // A null value stays null; any other value is cut to MaxLength chars and written
                // back.
                var truncateValue = Property.GetValue(t)?.ToString().Truncate(MaxLength);
                Property.SetValue(t, truncateValue);
            }
            
            return t;
        }

        internal static List<(PropertyInfo Property, int MaxLength)> GetStringPropertiesWithMaxLengthAttributes<T>()
        {
            return _cache.GetOrAdd(typeof(T),
                _ => GetStringProperties<T>());
        }

        internal static List<(PropertyInfo Property, int MaxLength)> GetStringProperties<T>()
        {
            return typeof(T).GetProperties() // 1. Get all property info
                .Select(x =>
                {
                    // 2. For each property, get their MaxLength/StringLength attribute value or 0
                    var attrs = x.GetCustomAttributes(true);

                    // Picks the smallest non-zero limit among the attributes. For example,
                    // StringLength(50) with MaxLength(30) gives 30. A property without a limit
                    // gets 0 and is filtered out.
                    int attrProp = attrs
                        .Select((x) => x switch // pattern match
                        {
                            StringLengthAttribute a => a.MaximumLength,
                            MaxLengthAttribute a => a.Length,
                            _ => 0
                        })
                        .Where(x => x != 0)
                        .OrderBy(x => x)
                        .FirstOrDefault();
  
                    return (x, attrProp);
                })
                .Where((x) => x.attrProp != 0) // 3. Immediately filter the ones that have nothing
                .Where((x) => x.x.PropertyType == typeof(string)) // 4. And ones that are not strings
                .ToList();
        }
    }
}
