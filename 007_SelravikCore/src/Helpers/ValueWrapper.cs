/*
 * Reference-type holder for a nullable struct value, which stays null until set.
 */
namespace Selravik.Core.Helpers
{
    public class ValueWrapper<T> where T : struct
    {
        public T? WrappedValue { get; set; }
    }
}
