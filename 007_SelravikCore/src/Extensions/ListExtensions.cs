using System;
using System.Collections.Generic;
using System.Linq;

namespace Selravik.Core.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Adds an element to the given list at the specified from end index.
        /// </summary>
        /// <typeparam name="T">The element type of the list.</typeparam>
        /// <param name="list">The list.</param>
        /// <param name="item">The item to add.</param>
        /// <param name="indexFromEnd">The index where the given element shall be added.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public static void InsertFromEnd<T>(this IList<T> list, T item, int indexFromEnd)
        {
            // Allows indexFromEnd values from 0, which appends, up to Count, which inserts at the
            // front.
            if (list.Count < indexFromEnd)
                throw new ArgumentOutOfRangeException();
            
            list.Insert(list.Count - indexFromEnd, item);
        }

        public static void Replace<T>(this List<T> list, Predicate<T> itemToReplace, T newItem)
        {
            // FindIndex returns -1 when nothing matches, which makes RemoveAt throw.
            int index = list.FindIndex(itemToReplace);
            list.RemoveAt(index);
            list.Insert(index, newItem);
        }

        public static void InsertAfter<T>(this List<T> list, Predicate<T> insertAfter, T newItem)
        {
            // When nothing matches, the index is -1, so the item is inserted at the front.
            int index = list.FindIndex(insertAfter);
            list.Insert(index + 1, newItem);
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
            {
                list.Add(item);
            }
        }
    }
}
