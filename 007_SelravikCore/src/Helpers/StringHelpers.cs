/*
 * Stateless string utilities for cleaning, converting, joining and path-trimming text, most of
 * them extension methods. None of them depends on another's result, and they keep no shared state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selravik.Core.Helpers
{
    public static class StringHelpers
    {
        public static string GetNullInsteadOfEmpty(string value)
        {
            return !string.IsNullOrEmpty(value)
                ? value
                : null;
        }

        public static string ReplaceForbiddenCharacters(string input, string allowedCharacters, char replaceForbiddenBy)
        {
            allowedCharacters = allowedCharacters.ToLowerInvariant();

            var sb = new StringBuilder(input);

            for (int i = 0; i < sb.Length; i++)
            {
                char currentChar = char.ToLowerInvariant(sb[i]);
                // The check ignores case because both the allowed set and each character are
                // lowered invariantly, but kept characters stay as written; e.g. allowed "abc",
                // input "AbX" and '_' give "Ab_".
                if (!allowedCharacters.Contains(currentChar.ToString()))
                {
                    sb[i] = replaceForbiddenBy;
                }
            }

            return sb.ToString();
        }

        public static T Parse<T>(this string inputValue)
        {
            return (T)Parse(inputValue, typeof(T));
        }

        public static object Parse(this string inputValue, Type type)
        {
            var typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(type);
            if (typeConverter == null)
                throw new InvalidOperationException("no converter for " + type);
            // A null input throws ArgumentNullException before conversion, and a conversion
            // yielding null throws InvalidOperationException, so a non-null object comes back;
            // unparsable text throws whatever the converter throws.
            return typeConverter.ConvertFromString(inputValue ?? throw new ArgumentNullException()) ?? throw new InvalidOperationException();
        }

        /// <summary>
        /// Transforms the passed index to its corresponding alphabet letter.
        /// 0 --> A,
        /// 1 --> B,
        /// ..
        /// 25 --> Z
        /// </summary>
        /// <param name="index">The index (0 based). For values greater than 25, the method will fail.</param>
        /// <returns>The alphabet letter.</returns>
        public static char GetAlphabetLetterFromIndex(int index)
        {
            // Adds the index to the character code of 'A', e.g. 2 gives 'C'.
            return (char)('A' + index);
        }

        public static string ConcatNonEmptyValues<T>(this IEnumerable<T> values, string separator)
        {
            var sb = new StringBuilder();

            foreach (T value in values.NotNull())
            {
                if (value == null)
                    continue;

                // Values are trimmed and blank results skipped, and the separator goes only
                // between kept values, e.g. [" a ", null, " ", "b"] with ", " gives "a, b".
                string valueAsString = value.ToString().Trim();
                if (string.IsNullOrEmpty(valueAsString))
                    continue;

                if (sb.Length > 0)
                    sb.Append(separator);

                sb.Append(valueAsString);
            }

            return sb.ToString();
        }

        public static bool ContainsIgnoringCase(this IEnumerable<string> source, string value)
        {
            // Null or empty entries never match, so searching for an empty string returns false
            // even when the source contains one.
            return source.Any(v => !string.IsNullOrEmpty(v) && v.Equals(value, StringComparison.OrdinalIgnoreCase));
        }

        public static string AddTrailingSlash(this string value)
        {
            // Adds a slash only when one is missing, so "a/" stays "a/" and "a" becomes "a/".
            return !value.EndsWith("/")
                ? value + "/"
                : value;
        }

        public static string AddLeadingSlash(this string value)
        {
            return !value.StartsWith("/")
                ? "/" + value
                : value;
        }

        public static string RemoveTrailingSlash(this string value)
        {
            // Strips every trailing slash, not just one, e.g. "a//" becomes "a";
            // RemoveLeadingSlash does the same at the start.
            return value.TrimEnd('/');
        }

        public static string RemoveLeadingSlash(this string value)
        {
            return value.TrimStart('/');
        }

        public static string RemoveLeadingPrefix(this string value, string prefix, StringComparison comparison)
        {
            if (!value.StartsWith(prefix, comparison))
                return value;

            // Removes exactly one occurrence of the prefix, matched with the caller's comparison,
            // e.g. "ApiUsers" with "api" and OrdinalIgnoreCase gives "Users".
            return value.Substring(prefix.Length);
        }

        public static string ToCamelCase(this string s)
        {
            // Null, empty or already lowercase-first strings come back unchanged; otherwise only
            // the first character is lowered invariantly, e.g. "UserName" becomes "userName".
            if (string.IsNullOrEmpty(s) || char.IsLower(s[0]))
                return s;

            string result = char.ToLower(s[0], CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            if (s.Length > 1)
                result += s.Substring(1);

            return result;
        }

        public static string JoinNonEmptyValues(this IEnumerable<string> values, string separator)
        {
            // Unlike ConcatNonEmptyValues, values are not trimmed and whitespace-only values are
            // kept, e.g. " " still appears between separators.
            return string.Join(separator, values.Where(v => !string.IsNullOrEmpty(v)));
        }
    }
}
