namespace Selravik.Neon.DeviceConfiguration.Shared.Model
{
    /// <summary>
    /// Defines a label that will be dynamically presented in the UI for the target control <see cref="ConfigurationEntryId"/>
    /// </summary>
    public class LabelSetter
    {
        /// <summary>
        /// OverwriteSetter is used as target ConfigurationEntryId on which the overwrite will be executed
        /// </summary>
        public string ConfigurationEntryId { get; internal set; }
        /// <summary>
        /// The internal constructor leaves the static factories as the intended way to build a
        /// setter from outside this assembly.
        /// </summary>
        internal LabelSetter()
        {
        }
        /// <summary>
        /// The dropDownValue that the calculation will be based upon
        /// </summary>
        public object DropDownValue { get; set; }
        /// <summary>
        /// The name of the ResX file containing the possible value of the ControlLabel as listed in <see cref="Resources.UIResStrings"/>
        /// </summary>
        public string TemplateResx { get; set; }
        /// <summary>
        /// The type of Setter <see cref="LabelSetterType"/>
        /// </summary>
        public LabelSetterType LabelSetterType { get; set; }


        /// <summary>
        /// This call is necessary to define ControlLabel on <see cref="IConfigurationEntry"/>, with all methods available to modify it.
        /// </summary>
        /// <typeparam name="TConfigurationEntry"></typeparam>
        /// <returns>new instance of <see cref="LabelSetter"/></returns>
        public static LabelSetter CreateForControlLabel<TConfigurationEntry>()
            where TConfigurationEntry : ConfigurationEntry, new()
        {
            // The control-label setter carries no DropDownValue or TemplateResx, and both stay
            // null.
            return CreateCore<TConfigurationEntry>(LabelSetterType.ControlLabel);
        }
        /// <summary>
        /// This call is necessary to define DropDownItem on <see cref="IConfigurationEntry"/>, with all methods available to modify it.
        /// </summary>
        /// <param name="dropDownValue">The <see cref="ConfigurationEntry.DropDownValue"/> of the control that this will be applied to</param>
        /// <param name="templateResx">The template used</param>
        /// <typeparam name="TConfigurationEntry"></typeparam>
        /// <returns>new instance of <see cref="LabelSetter"/></returns>
        public static LabelSetter CreateForDropDownItem<TConfigurationEntry>(object dropDownValue, string templateResx = null)
            where TConfigurationEntry : ConfigurationEntry, new()
        {
            // A null templateResx is allowed and simply stored as it is.
            var labelSetter = CreateCore<TConfigurationEntry>(LabelSetterType.DropDownItem);
            labelSetter.DropDownValue = dropDownValue;
            labelSetter.TemplateResx = templateResx;
            return labelSetter;
        }
     
        /// <summary>
        /// Core method on top of which the other specific methods call, this method holds the logic for everything but the DropDownValue
        /// </summary>
        /// <typeparam name="TConfigurationEntry"></typeparam>
        /// <param name="labelSetterType">The type of the LabelSetter</param>
        /// <returns>new instance of <see cref="LabelSetter"/></returns>
        private static LabelSetter CreateCore<TConfigurationEntry>(LabelSetterType labelSetterType) where TConfigurationEntry : ConfigurationEntry, new()
        {
            // A throwaway entry is built only to read its Id, so TConfigurationEntry's
            // parameterless constructor must not depend on device state.
            var configurationEntryInstance = new TConfigurationEntry();
            return new LabelSetter
            {
                ConfigurationEntryId = configurationEntryInstance.Id,
                LabelSetterType = labelSetterType
            };
        }
    }
}
