/*
 * Author row of a workflow: its device name and user id are both read from Key, so replacing Key
 * changes both, and KeywordType is always Author.
 */
namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public class XenonWorkflowAuthorModel : IXenonWorkflowItem
    {
        public required XenonWorkflowKey Key { get; set; }
        public string AuthorNameForDevices => Key.Keyword;
        public string AuthorUserId => Key.AuthorUserId;
        /// <summary>
        /// A null author id prints as empty text.
        /// </summary>
        public string GetDescription()
        {
            return $"Author User Id: {Key.AuthorUserId}; Author Name: {AuthorNameForDevices}";
        }

        public KeywordType KeywordType => KeywordType.Author;
        public required int Order { get; set; }
    }
}
