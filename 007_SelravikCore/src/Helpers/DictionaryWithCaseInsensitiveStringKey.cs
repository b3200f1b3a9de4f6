/*
 * Dictionary whose string keys compare ordinally ignoring case, so "Key" and "KEY" reach the same
 * entry.
 */
using System;
using System.Collections.Generic;

namespace Selravik.Core.Helpers
{
    public class DictionaryWithCaseInsensitiveStringKey<TValue> : Dictionary<string, TValue>
    {
        public DictionaryWithCaseInsensitiveStringKey() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Copying a source that holds keys differing only in case throws ArgumentException.
        /// </summary>
        public DictionaryWithCaseInsensitiveStringKey(IDictionary<string, TValue> dictionary) : base(dictionary,
            StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
