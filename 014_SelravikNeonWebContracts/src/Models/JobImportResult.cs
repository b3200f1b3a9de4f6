/*
 * Records which fallbacks an import had to take. HasWarnings is true when WarningMessage is
 * non-empty or any flag is set, and ImportedWithoutOptionalItems counts as a flag once
 * IgnoredOptionalItems holds any entry.
 */
using System.Linq;

namespace Selravik.Neon.Web.Contracts.Models
{
    public class JobImportResult
    {
        /// <summary>
        /// A fresh instance has a null message, false flags and an empty ignored list, so
        /// HasWarnings reads false.
        /// </summary>
        public static JobImportResult WithoutWarnings()
        {
            return new JobImportResult();
        }

        public string WarningMessage { get; set; }
        public bool ImportedWithFallbackAuthor { get; set; }
        public bool ImportedWithDefaultGroupAndReportType { get; set; }
        public bool ImportedAsNoteToMe { get; set; }
        public bool ImportedWithoutBarcode { get; set; }
        public string[] IgnoredOptionalItems { get; set; } = System.Array.Empty<string>();
        /// <summary>
        /// Derived from the array rather than stored: assigning one ignored name makes this true.
        /// </summary>
        public bool ImportedWithoutOptionalItems => IgnoredOptionalItems.Any();
        public bool ImportedWithMissingDragonLicense { get; set; }
        public bool HasWarnings
        {
            get
            {
                // A null or empty message counts as no warning.
                if (!string.IsNullOrEmpty(WarningMessage)) return true;
                if (ImportedWithFallbackAuthor) return true;
                if (ImportedWithDefaultGroupAndReportType) return true;
                if (ImportedAsNoteToMe) return true;
                if (ImportedWithoutBarcode) return true;
                if (ImportedWithoutOptionalItems) return true;
                if (ImportedWithMissingDragonLicense) return true;
                return false;
            }
        }
    }
}
