namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Defines whether UI element of <see cref="ConfigurationEntryValueDefinition" /> is enabled or disabled based on value of other configuration entry value.
    /// </summary>
    public class IsEnabledSetter
    {
        /// <summary>
        /// OverwriteSetter can be used to overwrite isEnabled value from other configuration entry.
        /// </summary>
        public string ConfigurationEntryId { get; private init; }
        /// <summary>
        /// The private constructor forces callers through Create, so both values are set once and
        /// cannot change afterwards.
        /// </summary>
        private IsEnabledSetter() { }
        /// <summary>
        /// Control is enabled if this is value set to true. If it is set to false, control is disabled.
        /// </summary>
        public bool IsEnabled { get; private init; }

        /// <summary>
        /// Creates <see cref="IsEnabledSetter" /> based on <c>configurationEntryId</c>  and <c>isEnabledValue</c>.
        /// </summary>
        /// <param name="configurationEntryId">Id of <see cref="IConfigurationEntry" />, from which element where <see cref="IsEnabledSetter" /> is defined, is enabled or disabled.</param>
        /// <param name="isEnabled">Controls UI element is enabled or disabled in GUI</param>
        /// <returns>Returns an instance of <see cref="IsEnabledSetter" /> with proper <paramref name="configurationEntryId"/> and <paramref name="isEnabled"/></returns>
        public static IsEnabledSetter Create(string configurationEntryId, bool isEnabled)
        {
            // No check is made that configurationEntryId names an existing entry, so a wrong id is
            // only noticed where it is looked up.
            return new IsEnabledSetter { ConfigurationEntryId = configurationEntryId, IsEnabled = isEnabled };
        }
    }
}
