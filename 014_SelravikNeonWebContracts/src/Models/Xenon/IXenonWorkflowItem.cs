/*
 * Shared shape of author and report-type rows, so both can be listed together.
 */
namespace Selravik.Neon.Web.Contracts.Models.Xenon
{
    public interface IXenonWorkflowItem
    {
        KeywordType KeywordType { get; }
        int Order { get; }
        XenonWorkflowKey Key { get; }

        string GetDescription();
    }
}
