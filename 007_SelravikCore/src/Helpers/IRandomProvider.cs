/*
 * Abstracts random integer generation over a half-open range, from minInclusive up to but not
 * including maxExclusive.
 */
namespace Selravik.Core.Helpers;

public interface IRandomProvider
{
    int GetRandomNumber(int minInclusive, int maxExclusive);
}
