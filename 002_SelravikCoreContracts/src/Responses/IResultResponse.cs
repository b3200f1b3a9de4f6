/*
 * Base result contract that exposes only whether the operation succeeded.
 */
namespace Selravik.Core.Contracts.Responses
{
    public interface IResultResponse
    {
        bool Succeeded { get; }
    }
}
