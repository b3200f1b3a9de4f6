/*
 * The upload part of a device configuration update: a settable error message and a read-only error
 * flag.
 */
namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface IDeviceConfigurationUpload
    {
        string ErrorMessage { get; set; }
        bool HasError { get; }
    }
}
