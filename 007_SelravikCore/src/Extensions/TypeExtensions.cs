/*
 * Maps a nullable value type such as int? to its underlying int; any other type comes back
 * unchanged.
 */
using System;

namespace Selravik.Core.Extensions;

public static class TypeExtensions
{
    public static Type ToNonNullableType(this Type type)
    {
        return Nullable.GetUnderlyingType(type) ?? type;
    }
}
