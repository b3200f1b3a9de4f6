/*
 * Report-type row of a workflow: its keyword is the report type name devices send and its author
 * id comes from Key. Ids may be null and the two field lists default to empty arrays.
 * GetDescription renders every setting on one line.
 */
using System;
using System.Linq;
using System.Text;

namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public class XenonWorkflowReportTypeModel : IXenonWorkflowItem
    {
        public KeywordType KeywordType => KeywordType.JobType;
        public required XenonWorkflowKey Key { get; set; }
        public string[] OptionalAttributeFields { get; set; } = Array.Empty<string>();
        public string[] BarcodeFields { get; set; } = Array.Empty<string>();
        /// <summary>
        /// Null ids print as empty text in GetDescription.
        /// </summary>
        public int? ReportTypeId { get; set; }
        public int? GroupId { get; set; }
        /// <summary>
        /// Unassigned, this is 0, which is no named member and prints as "0".
        /// </summary>
        public XenonRecordingType RecordingType { get; set; }
        public bool SendToRecognition { get; set; }

        /// <summary>
        /// Unlike the author row, Order is not required and defaults to 0.
        /// </summary>
        public int Order { get; set; }

        public string ReportTypeNameForDevice => Key.Keyword;
        public string AuthorUserId => Key.AuthorUserId;

        /// <summary>
        /// Each part ends with "; ", the last included. Example: keyword "Chest", no author, id 7,
        /// no group gives "Report Type Name: Chest; Author User Id: ; Report Type Id: 7; Group Id:
        /// ; Recording Type: ..." and so on.
        /// </summary>
        public string GetDescription()
        {
            var builder = new StringBuilder();
            builder.Append($"Report Type Name: {ReportTypeNameForDevice}; ");
            builder.Append($"Author User Id: {AuthorUserId}; ");
            builder.Append($"Report Type Id: {ReportTypeId}; ");
            builder.Append($"Group Id: {GroupId}; ");
            builder.Append($"Recording Type: {RecordingType}; ");
            builder.Append($"Send To Recognition: {SendToRecognition}; ");
            // Field lists are appended only when non-empty, joined with ", ".
            if (OptionalAttributeFields.Any())
            {
                builder.Append($"Optional attribute fields: {string.Join(", ", OptionalAttributeFields)}; ");
            }
            if (BarcodeFields.Any())
            {
                builder.Append($"Barcode fields: {string.Join(", ", BarcodeFields)}; ");
            }
            return builder.ToString();
        }
    }
}
