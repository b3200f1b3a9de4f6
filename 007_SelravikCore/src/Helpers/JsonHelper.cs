/*
 * Wraps Newtonsoft.Json for reading and writing JSON. Serialization builds new settings on each
 * call from SerializationOptions. A custom contract resolver leaves out the listed properties, and
 * names are written either in camelCase or as declared. One deserializer returns the result
 * directly. The other logs the failing text through the privacy logger and then rethrows.
 */
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Selravik.Core.Contracts.Models;
using Selravik.Core.Services;

namespace Selravik.Core.Helpers
{
    public static class JsonHelper
    {
        public static string SerializeToJson(object? content, SerializationOptions? options = null)
        {
            options ??= new SerializationOptions();
            // Each call gets a new resolver, because each one carries its own ignore list.
            // Newtonsoft caches contracts per resolver instance, so no cache carries over between
            // calls.
            return JsonConvert.SerializeObject(content, new JsonSerializerSettings
            {
                ContractResolver = new IgnoringContractResolver(options.PropertiesToIgnore)
                {
                    NamingStrategy = options.UseCamelCasePropertyNames ? new CamelCaseNamingStrategy() : new DefaultNamingStrategy()
                }
            });
        }

        /// <summary>
        /// The same object always gives the same text, so it can be compared.
        /// </summary>
        public static string SerializeToJsonIgnoringProperties(object content, string[] propertiesToIgnore)
        {
            return SerializeToJson(content, new SerializationOptions { PropertiesToIgnore = propertiesToIgnore });
        }

        public static T DeserializeFromJson<T>(string json)
        {
            // The JSON text "null" yields default(T), even though the result is annotated as
            // non-null.
            return JsonConvert.DeserializeObject<T>(json)!;
        }

        /// <summary>
        /// Logs the content (as sensitive data) when it is no valid JSON for T, then rethrows.
        /// </summary>
        public static T DeserializeObjectWithLogging<T>(string json, IPrivacyLogger logger)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json)!;
            }
            catch (JsonException exception)
            {
                logger.LogSensitiveError(exception, $"cannot deserialize response to {typeof(T).Name}", json);
                // A bare throw keeps the original stack trace. Only JsonException and its
                // subclasses are logged; any other exception passes through without a log entry.
                throw;
            }
        }

        private sealed class IgnoringContractResolver(string[] propertiesToIgnore) : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Matches the CLR member name exactly and case-sensitively, before the naming
                // strategy renames it, so camelCase output still needs the declared names in the
                // list. The check applies to members of every type in the object graph.
                if (propertiesToIgnore.Contains(member.Name))
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
    }
}
