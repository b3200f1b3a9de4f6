/*
 * Password rules: a minimum length, a maximum length that is null when unset, and a minimum count
 * for each character class.
 */
namespace Selravik.Core.Contracts.Models
{
    public class PasswordValidationOptions
    {
        public int MinLength { get; set; }
        public int? MaxLength { get; set; }
        public int MinSmallLetterCount { get; set; }
        public int MinCapitalLetterCount { get; set; }
        public int MinNumberCount { get; set; }
        public int MinSpecialCharacterCount { get; set; }
        public string DefaultAllowedSpecialCharacters { get; set; } = "_-!\"#$%&\\'*,./:;=?@^`|~[]{}<>()";
        /// <summary>
        /// Starts empty, unlike DefaultAllowedSpecialCharacters, which comes preset with a string
        /// of punctuation symbols.
        /// </summary>
        public string AllowedSpecialCharacters { get; set; } = "";
    }
}
