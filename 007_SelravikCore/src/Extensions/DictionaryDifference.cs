/*
 * Immutable record pairing one key with the value each of two dictionaries holds for it.
 */
using System.Text.Json;

namespace Selravik.Core.Extensions
{
    public record DictionaryDifference<TK, TV>(TK Key, TV ValueInDict1, TV ValueInDict2);
}
