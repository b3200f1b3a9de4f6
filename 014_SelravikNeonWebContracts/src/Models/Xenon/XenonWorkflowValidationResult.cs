/*
 * Carries a workflow validation outcome: errors and warnings as items naming the keyword kind, a
 * resource key, its format arguments and the keys of the rows at fault. HasErrors and HasWarnings
 * are true as soon as their list holds any item.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public class XenonWorkflowValidationResult
    {
        public List<XenonWorkflowValidationResultItem> Errors { get; set; } = new List<XenonWorkflowValidationResultItem>();
        public bool HasErrors => Errors.Any();
        public List<XenonWorkflowValidationResultItem> Warnings { get; set; } = new List<XenonWorkflowValidationResultItem>();
        public bool HasWarnings => Warnings.Any();

        public int MaximumAuthors { get; set; }
        public int MaximumReportTypes { get; set; }

        /// <summary>
        /// Created once and shared by every caller; its lists start empty and limits 0.
        /// </summary>
        public static XenonWorkflowValidationResult Success { get; } = new XenonWorkflowValidationResult();
    }

    public class XenonWorkflowValidationResultItem
    {
        public required KeywordType KeywordType { get; init; }
        public required string ErrorResxKey { get; init; }
        public required Dictionary<string, string> Arguments { get; init; }
        /// <summary>
        /// Keys, not row objects, so rows are found again by keyword and author id.
        /// </summary>
        public required XenonWorkflowKey[] RowsWithErrors { get; init; }
    }
}
