/*
 * Holds the placeholder tokens, default template, separator and permitted characters for job
 * import file names.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public static class JobImportFileNameConstants
    {
        public const string AuthorChip = "#author#";
        public const string ComputernameChip = "#computername#";
        public const string JobnameChip = "#jobname#";
        public const string WindowsuserChip = "#windowsuser#";
        public const string JobtypeChip = "#jobtype#";
        public const string SerialnumberChip = "#serialnumber#";

        /// <summary>
        /// This is concatenated at compile time into "#author# _ #computername# _ #jobname#".
        /// </summary>
        public const string DefaultFileNameTemplate = AuthorChip + " _ " + ComputernameChip + " _ " + JobnameChip;

        public const string Separator = " ";

        /// <summary>
        /// Lists lowercase letters only, including accented ones, plus digits, underscore and
        /// hyphen.
        /// </summary>
        public const string AllowedCharacters = "abcdefghijklmnopqrstuvwxyz0123456789äöüßàâæçèéêëîïôœùûüÿñàèìòù_-";
    }
}
