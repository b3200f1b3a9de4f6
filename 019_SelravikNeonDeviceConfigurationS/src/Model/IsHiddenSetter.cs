using System;
using System.Linq;

namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Defines whether UI element of <see cref="ConfigurationEntryValueDefinition" /> is shown or not based on other configuration entry value.
    /// </summary>
    public class IsHiddenSetter
    {
        /// <summary>
        /// OverwriteSetter can be used to overwrite IsHidden value from other configuration entry.
        /// </summary>
        public string ConfigurationEntryId { get; private init; }

        /// <summary>
        /// These are all values that ConfigurationEntry can have. ConfigurationEntry value may change during runtime.
        /// This mechanism is used to store all possible values of items that user can select in GUI (i.e. drop-down items, checkbox values, ...)
        /// </summary>
        public object[] DropDownValues { get; private init; }

        /// <summary>
        /// This is fallback value that is assumed if configuration entry isn't found.
        /// </summary>
        public object FallbackValue { get; private init; }

        /// <summary>
        /// The private constructor leaves the factory methods as the only way in, and those always
        /// reject a null fallback.
        /// </summary>
        private IsHiddenSetter()
        {
        }

        /// <summary>
        /// This wraps a single value in a one-element array, so it behaves the same as passing an
        /// array of one.
        /// </summary>
        public static IsHiddenSetter CreateForDropDownItem<TDropDownValue, TFallbackValue>(string configurationEntryId,
                                                                                          TDropDownValue dropDownValue,
                                                                                          TFallbackValue fallbackValue)
        {
            return CreateForDropDownItem(configurationEntryId, new[] { dropDownValue }, fallbackValue);
        }

        public static IsHiddenSetter CreateForDropDownItem<TDropDownValue, TFallbackValue>(string configurationEntryId,
                                                                                           TDropDownValue[] dropDownValues,
                                                                                           TFallbackValue fallbackValue)
        {
            return Create(configurationEntryId, dropDownValues, fallbackValue);
        }

        /// <summary>
        /// A checkbox is treated as a drop-down with exactly one boolean value.
        /// </summary>
        public static IsHiddenSetter CreateForCheckBox<TFallbackValue>(string configurationEntryId,
                                                                       bool checkBoxValue,
                                                                       TFallbackValue fallbackValue)
        {
            return Create(configurationEntryId, new[] { checkBoxValue }, fallbackValue);
        }

        private static IsHiddenSetter Create<TDropDownValue, TFallbackValue>(string configurationEntryId,
                                                                             TDropDownValue[] dropDownValues,
                                                                             TFallbackValue fallbackValue)
        {
            // The values are boxed into object[] so that setters of different value types can sit
            // in one collection. A null fallback throws ArgumentNullException, while a null
            // dropDownValues array throws from Cast.
            return new IsHiddenSetter
            {
                ConfigurationEntryId = configurationEntryId,
                DropDownValues = dropDownValues.Cast<object>().ToArray(),
                FallbackValue = fallbackValue ?? throw new ArgumentNullException(nameof(fallbackValue))
            };
        }
    }
}
