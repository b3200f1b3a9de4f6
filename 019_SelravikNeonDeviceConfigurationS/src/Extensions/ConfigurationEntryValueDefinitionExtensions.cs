using System.Linq;
using Selravik.Neon.DeviceConfiguration.Shared.Model;

namespace Selravik.Neon.DeviceConfiguration.Shared.Extensions
{
    public static class ConfigurationEntryValueDefinitionExtensions
    {
        /// <summary>
        /// Calculates default value of ConfigurationEntry
        /// </summary>
        public static string GetDefaultValue(this IConfigurationEntryValueDefinition valueDefinition)
        {
            // SingleOrDefault throws if more than one item is marked as default, so at most one
            // may carry the flag.
            var defaultValue = valueDefinition.Items.SingleOrDefault(x => x.Options.IsDefault);
            // An item flagged as default wins. Otherwise the free-form Options.DefaultValue is
            // used, which may be null.
            return defaultValue?.Value?.ToString() ?? valueDefinition.Options.DefaultValue;
        }

        public static void ResetDefaultValue(this IConfigurationEntryValueDefinition valueDefinition)
        {
            valueDefinition.Options.DefaultValue = null;
            // Every item's flag is cleared as well as the free-form default, so no earlier default
            // survives.
            valueDefinition.Items.ForEach(x => x.Options.IsDefault = false);
        }

        /// <summary>
        /// Updates <see cref="valueDefinition" /> so that this value is set as the default. Note that after this operation will
        /// be valueDefinition.GetDefaultValue()
        /// resolved to this value.
        /// </summary>
        /// <param name="valueDefinition">The ConfigurationEntryValueDefinition to be updated</param>
        /// <param name="defaultValue">The new default value</param>
        public static void SetDefaultValue(this IConfigurationEntryValueDefinition valueDefinition, object defaultValue)
        {
            // Resetting first keeps the single-default rule that GetDefaultValue depends on.
            valueDefinition.ResetDefaultValue();

            string strDefaultValue = defaultValue.ToString();
            // Values are matched by their string form, so 5 and "5" count as the same value.
            var defaultDescriptionItem = valueDefinition.Items.FirstOrDefault(x => x.Value.ToString() == strDefaultValue);
            if (defaultDescriptionItem != null)
            {
                defaultDescriptionItem.Options.IsDefault = true;
            }
            else
            {
                // When no item matches, the string is kept as a free-form default so that
                // GetDefaultValue still returns it.
                valueDefinition.Options.DefaultValue = strDefaultValue;
            }
        }
    }
}
