/*
 * Reports which long-running operations are active and, for job import, why it is inactive. None
 * is the first member, so it is also the default value of JobImportInactiveReason.
 */
namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public enum JobImportInactiveReason
    {
        None,
        InvalidLicense,
        JobImportDisabled,
        StationaryDevice
    }

    public interface IOperationActivations
    {
        bool HasAnyActiveOperation { get; }
        bool IsFirmwareUpdateActive { get; }
        bool IsJobImportActive { get; }
        bool IsDeviceConfigurationUpdateActive { get; }
        JobImportInactiveReason JobImportInactiveReason { get; }
    }
}
