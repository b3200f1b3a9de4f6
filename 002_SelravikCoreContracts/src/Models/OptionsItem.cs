/*
 * A key paired with a description, both required and init-only.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selravik.Core.Contracts.Models
{
    public class OptionsItem<TKey>
    {
        /// <summary>
        /// SetsRequiredMembers lets callers use this constructor without also setting Key and
        /// Description in an initializer.
        /// </summary>
        [SetsRequiredMembers]
        public OptionsItem(TKey key, string description)
        {
            Key = key;
            Description = description;
        }

        public OptionsItem()
        {
        }

        public required TKey Key { get; init; }
        public required string Description { get; init; }
    }
}
