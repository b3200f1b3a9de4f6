/*
 * Shared state for one processing run. It holds the job import, device configuration and firmware
 * sub-states, settings errors as bit flags, and pending audio playback tasks, and combines them
 * into overall error and progress checks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class ProcessState : IProcessState
{
    public ProcessState(CancellationToken cancellationToken = default)
    {
        CancellationToken = cancellationToken;
    }

    public CancellationToken CancellationToken { get; }

    public IOperationActivations OperationActivations { get; set; } = new OperationActivations();
    public IJobImportState JobImport { get; set; } = new JobImportState();
    public IDeviceConfigurationUpdateState DeviceConfigurationUpdate { get; } = new DeviceConfigurationUpdateState();
    public IFirmwareUpdateState FirmwareUpdate { get; set; } = new FirmwareUpdateState();
    public IList<Task> AudioPlaybacks { get; set; } = new List<Task>();

    private SettingsError _settingsError;

    public bool HasSettingsError(SettingsError error)
    {
        return _settingsError.HasFlag(error);
    }

    public void AddSettingsError(SettingsError error)
    {
        // Flags accumulate with bitwise OR and are never cleared here. Adding two different flags
        // leaves both set.
        _settingsError |= error;
    }

    /// <summary>
    /// Any nonzero flag value counts, since the field starts at the enum's zero value.
    /// </summary>
    public bool HasAnySettingsError => _settingsError != 0;
    public bool HasError => JobImport.HasError || FirmwareUpdate.UpdateFailed || HasAnySettingsError || DeviceConfigurationUpdate.HasError || BackendIsNotReachable;

    public async Task AwaitAllRunningsTasksAsync()
    {
        // Completes at once for an empty list. If a playback task failed, its exception surfaces
        // here.
        await Task.WhenAll(AudioPlaybacks);
    }

    public bool HasProcessedAnything => HasError || FirmwareUpdate.UpdateSuccessful || JobImport.HasProcessedAnything;
    public int? NeonDeviceId { get; set; }
    public bool BackendIsNotReachable { get; set; }
}
