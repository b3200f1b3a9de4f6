namespace Selravik.Neon.DeviceConfiguration.Web.Model
{
    /// <summary>
    /// UnexpectedError is the first member, so it is also the default value of this enum.
    /// </summary>
    public enum DeviceConfigurationStateErrorEnum
    {
        UnexpectedError,
        RemoteServerUnavailableOnDeviceConfigurationProcess
    }
}
