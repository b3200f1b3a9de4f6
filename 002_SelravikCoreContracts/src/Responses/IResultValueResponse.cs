/*
 * Result that carries a Value; TValue is covariant, so for reference types a response of a derived
 * type can be used as a response of its base type.
 */
namespace Selravik.Core.Contracts.Responses
{
    public interface IResultValueResponse<out TValue> : IResultResponse
    {
        TValue Value { get; }
    }
}
