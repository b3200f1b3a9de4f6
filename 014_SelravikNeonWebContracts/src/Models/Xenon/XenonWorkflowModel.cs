/*
 * Holds a workflow's author and report-type rows and searches them by the names devices send.
 * GetAllItems merges both arrays for display, and the finders compare through each row's Key, so
 * an empty author id behaves as null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public class XenonWorkflowModel
    {
        public required XenonWorkflowAuthorModel[] Authors { get; init; }
        public required XenonWorkflowReportTypeModel[] ReportTypes { get; init; }

        /// <summary>
        /// Authors always come before report types whatever their Order; OrderBy is stable, so
        /// equal Order values keep array order.
        /// </summary>
        public IEnumerable<IXenonWorkflowItem> GetAllItems()
        {
            var list = new List<IXenonWorkflowItem>();
            list.AddRange(Authors.OrderBy(x => x.Order));
            list.AddRange(ReportTypes.OrderBy(x => x.Order));
            return list;
        }

        /// <summary>
        /// Returns null when no author matches and throws InvalidOperationException if two share
        /// the name.
        /// </summary>
        public XenonWorkflowAuthorModel FindAuthor(string authorNameFromDevice)
        {
            return Authors.SingleOrDefault(x => x.AuthorNameForDevices == authorNameFromDevice);
        }

        public XenonWorkflowReportTypeModel FindReportTypeByAuthorAndReportTypeName(string authorUserId, string reportTypeNameForDevice)
        {
            // A null authorUserId matches rows whose key holds a null or empty author id;
            // duplicates throw as in FindAuthor.
            return ReportTypes.SingleOrDefault(x => x.AuthorUserId == authorUserId && x.ReportTypeNameForDevice == reportTypeNameForDevice);
        }

        public XenonWorkflowReportTypeModel[] FindReportTypesByReportTypeName(string reportTypeNameForDevice)
        {
            // Returns every match, or an empty array when none match.
            return ReportTypes.Where(x => x.ReportTypeNameForDevice == reportTypeNameForDevice).ToArray();
        }

    }
}
