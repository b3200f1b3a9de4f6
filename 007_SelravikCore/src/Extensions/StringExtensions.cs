using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Selravik.Core.Extensions
{
    public static class StringExtensions
    {
        [return: NotNullIfNotNull("value")]
        public static string Truncate(this string value, int length)
        {
            // Counts chars, not text elements, so a surrogate pair can be split at the cut.
            return string.IsNullOrEmpty(value) ? value : string.Concat(value.Take(length));
        }

        public static string RemoveCharacters(this string value, params char[] characters)
        {
            var sb = new StringBuilder();

            foreach (char c in value)
            {
                if (!characters.Contains(c))
                    sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A negative start is clamped to 0 and the length is clamped into range. For example,
        /// "hello".SubstringSafe(3, 10) gives "lo".
        /// </summary>
        public static string SubstringSafe(this string value, int startIndex, int length)
        {
            if (startIndex >= value.Length)
                return string.Empty;

            startIndex = Math.Max(0, startIndex);
            length = Math.Min(Math.Max(0, length), value.Length - startIndex);

            return value.Substring(startIndex, length);
        }

        public static string SubstringSafe(this string value, int startIndex)
        {
            // With a negative startIndex the length passed grows past the string length, but the
            // clamping above still limits the result to the whole string.
            return value.SubstringSafe(startIndex, value.Length - startIndex);
        }

        /// <summary>
        /// Counts the occurrences of the given char inside this string.
        /// </summary>
        /// <param name="value">this string in which to search.</param>
        /// <param name="valueToSearch">the char to search for.</param>
        /// <returns>the number of occurrences, 0 if this string is null or empty.</returns>
        public static int CountOccurrences(this string value, char valueToSearch)
        {
            if (string.IsNullOrEmpty(value))
                return 0;

            return value.Count(c => c == valueToSearch);
        }

        /// <summary>
        /// Counts the non-overlapping occurrences of the given string inside this string (ordinal comparison).
        /// </summary>
        /// <param name="value">this string in which to search.</param>
        /// <param name="valueToSearch">the string to search for.</param>
        /// <returns>the number of occurrences, 0 if one of the strings is null or empty.</returns>
        public static int CountOccurrences(this string value, string valueToSearch)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(valueToSearch))
                return 0;

            int count = 0;
            int index = 0;

            while ((index = value.IndexOf(valueToSearch, index, StringComparison.Ordinal)) != -1)
            {
                count++;
                // Skipping past each match keeps counts non-overlapping: "aaaa" contains "aa"
                // twice.
                index += valueToSearch.Length;
            }

            return count;
        }

        /// <summary>
        /// Shows only the first and last few characters plus the length. For example, "secretvalue"
        /// with 3 gives "sec...lue [Length: 11]". Strings of up to twice that count are shown in
        /// full, with line breaks escaped.
        /// </summary>
        public static string ToStringForLogging(this string value, int cleartextLengthAtStartAndEnd = 3)
        {
            if (string.IsNullOrEmpty(value))
                return "";

            if (value.Length <= cleartextLengthAtStartAndEnd * 2)
                return value.ReplaceLineBreaksForLogging();

            string start = value.Substring(0, cleartextLengthAtStartAndEnd).ReplaceLineBreaksForLogging();
            string end = value.Substring(value.Length - cleartextLengthAtStartAndEnd, cleartextLengthAtStartAndEnd).ReplaceLineBreaksForLogging();

            return $"{start}...{end} [Length: {value.Length}]";
        }

        static string ReplaceLineBreaksForLogging(this string value)
        {
            return value
                .Replace("\n", "\\n")
                .Replace("\r", "\\r");
        }
    }
}
