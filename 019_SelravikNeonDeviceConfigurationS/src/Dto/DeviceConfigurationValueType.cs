namespace Selravik.Neon.DeviceConfiguration.Shared.Dto
{
    /// <summary>
    /// Difines how device value will be shown and how validation (if any) is done.
    /// </summary>
    public enum DeviceConfigurationValueType
    {
        /// <summary>
        /// Any value that is neither text nor a number.
        /// </summary>
        Other = 0,
        Text = 1,
        Number = 2,
    }
}
