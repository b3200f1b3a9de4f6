/*
 * Result response that can render itself as JSON, without indentation unless indented is passed as
 * true.
 */
namespace Selravik.Core.Contracts.Responses
{
    public interface IResultErrorResponse : IResultResponse
    {
        string ToJson(bool indented = false);
    }
}
