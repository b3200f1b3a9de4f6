/*
 * Password generation settings: a total Length plus minimum counts of small letters, capitals,
 * digits and special characters.
 */
namespace Selravik.Core.Contracts.Models
{
    public class PasswordGeneratorOptions
    {
        public int Length { get; set; }
        public int MinSmallLetterCount { get; set; }
        public int MinCapitalLetterCount { get; set; }
        public int MinNumberCount { get; set; }
        public int MinSpecialCharacterCount { get; set; }
    }
}
