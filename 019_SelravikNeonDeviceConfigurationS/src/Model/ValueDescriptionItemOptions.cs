using System;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    public class ValueDescriptionItemOptions
    {
        /// <summary>
        /// Indicates whether specific <see cref="ValueDescriptionItem" /> corresponds with configuration device settings reading into configuration database.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Defines whether UI element is hidden or shown based on values of other configuration entries.
        /// </summary>
        public IsHiddenSetter[] IsHiddenSetters { get; init; } = Array.Empty<IsHiddenSetter>();

        /// <summary>
        /// Each ConfigurationEntry can define, that when its value is set to this, it will overwrite value of other ConfigurationEntry.
        /// </summary>
        public DefaultValuesSetter[] DefaultValuesSetters { get; init; } = Array.Empty<DefaultValuesSetter>();

        /// <summary>
        /// Defines whether UI element is enabled or disabled based on values of other configuration entries.
        /// </summary>
        public IsEnabledSetter[] IsEnabledSetters { get; init; } = Array.Empty<IsEnabledSetter>();

        /// <summary>
        /// Sets <see cref="IValueDescriptionItem.Options"/> to <see cref="ValueDescriptionItemOptions" /> with single <see cref="IsHiddenSetter" /> set.
        /// </summary>
        /// <remarks>
        /// Use <see cref="IsHiddenSetters"/> property to init multiple <see cref="IsHiddenSetter" />
        /// </remarks>
        public IsHiddenSetter IsHiddenSetter
        {
            // Setting this replaces IsHiddenSetters with a one-element array, and it cancels out
            // any earlier IsHiddenSetters init on the same object.
            init => IsHiddenSetters = new[] { value };
        }
    }
}
