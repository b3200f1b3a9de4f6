/*
 * Returns every declared value of an enum type as a typed array.
 */
using System;

namespace Selravik.Core.Helpers
{
    public static class EnumHelper
    {
        public static T[] GetValues<T>() where T : struct, Enum
        {
            return (T[])Enum.GetValues(typeof(T));
        }
    }
}
