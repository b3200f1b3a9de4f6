/*
 * Decides which operations may run. Firmware and device configuration updates follow the device
 * management license alone. Job import needs a mobile device, a license and enabled import;
 * otherwise the class records why import is inactive. The convenience constructor derives these
 * flags from the device and from the job import validation error.
 */
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class OperationActivations : IOperationActivations
{
    /// <summary>
    /// Reads jobImportState.JobImportValidation.Error, so that validation result must already be
    /// set on the state.
    /// </summary>
    public OperationActivations(bool hasDeviceManagementLicense, IDevice device, IJobImportState jobImportState)
        : this(hasDeviceManagementLicense, HasJobImportLicense(jobImportState), IsJobImportEnabled(jobImportState), IsMobileDevice(device))
    {
    }

    public OperationActivations() : this(false, false, false, false)
    {
    }

    public OperationActivations(bool hasDeviceManagementLicense, bool hasJobImportLicense, bool isJobImportEnabled, bool isMobileDevice)
    {
        IsFirmwareUpdateActive = hasDeviceManagementLicense;
        IsDeviceConfigurationUpdateActive = hasDeviceManagementLicense;

        // The checks run in a fixed order, and the first failing one sets the reason: a stationary
        // device takes precedence over a missing license, which takes precedence over disabled
        // import. For example, a mobile device with a license whose validation error is
        // JobImportDisabled gets JobImportDisabled.
        if (isMobileDevice == false)
        {
            JobImportInactiveReason = JobImportInactiveReason.StationaryDevice;
        }
        else if (hasJobImportLicense == false)
        {
            JobImportInactiveReason = JobImportInactiveReason.InvalidLicense;
        }
        else if (isJobImportEnabled == false)
        {
            JobImportInactiveReason = JobImportInactiveReason.JobImportDisabled;
        }
        else
        {
            JobImportInactiveReason = JobImportInactiveReason.None;
            IsJobImportActive = true;
        }
    }

    /// <summary>
    /// All-false arguments count as a non-mobile device, so this instance reports
    /// JobImportInactiveReason.StationaryDevice.
    /// </summary>
    public static OperationActivations CreateWithAllInactive()
    {
        return new OperationActivations();
    }

    public bool HasAnyActiveOperation => IsFirmwareUpdateActive || IsJobImportActive || IsDeviceConfigurationUpdateActive;
    public bool IsFirmwareUpdateActive { get; }
    public bool IsJobImportActive { get; }
    public bool IsDeviceConfigurationUpdateActive { get; }
    public JobImportInactiveReason JobImportInactiveReason { get; }

    private static bool HasJobImportLicense(IJobImportState jobImportState)
    {
        return jobImportState.JobImportValidation.Error != ErrorType.JobImportLicenseNotAvailable;
    }

    private static bool IsJobImportEnabled(IJobImportState jobImportState)
    {
        return HasJobImportLicense(jobImportState) && jobImportState.JobImportValidation.Error != ErrorType.JobImportDisabled;
    }

    private static bool IsMobileDevice(IDevice device)
    {
        if (device == null)
        {
            return false;
        }
        return FirmwareDeviceTypeMapping.IsMobile(device.Type);
    }
}
