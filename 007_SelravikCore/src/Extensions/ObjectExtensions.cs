namespace Selravik.Core.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Creates an array with the specified item.
        /// This is a shortcut for
        /// new [] { item }
        /// </summary>
        public static T[] ToSingleObjectArray<T>(this T item)
        {
            // The item is wrapped as it is, so a null item gives an array holding one null.
            return new [] { item };
        }
    }
}
