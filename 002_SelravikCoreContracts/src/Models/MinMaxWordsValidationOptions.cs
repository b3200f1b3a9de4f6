/*
 * Checks a string against inclusive length bounds and a word limit, all set as properties.
 */
namespace Selravik.Core.Contracts.Models
{
    public class MinMaxWordsValidationOptions
    {
        public int Min { get; set; }
        public int Max { get; set; }
        public int MaxWordCount { get; set; }

        /// <summary>
        /// Null or blank input fails first, so later checks never see null; Min 2, Max 20,
        /// MaxWordCount 2 accepts "ab cd" but rejects "ab cd ef".
        /// </summary>
        public bool ValueConforms(string value)
          => !string.IsNullOrWhiteSpace(value)
            && value.Length <= Max
            && value.Length >= Min
            && HasAtMostWords(value, MaxWordCount);

        private static bool HasAtMostWords(string value, int maximumWordCount)
        {
            // A null separator array splits on whitespace, and dropping empty entries makes runs
            // of spaces count as one gap.
            var wordCount = value.Split(default(Char[]), StringSplitOptions.RemoveEmptyEntries).Length;
            return wordCount <= maximumWordCount;
        }
    }
}
