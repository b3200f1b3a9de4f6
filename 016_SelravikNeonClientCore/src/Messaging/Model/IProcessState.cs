using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface IProcessState
    {
        CancellationToken CancellationToken { get; }

        IOperationActivations OperationActivations { get; set; }

        IFirmwareUpdateState FirmwareUpdate { get; }

        IJobImportState JobImport { get; }

        IDeviceConfigurationUpdateState DeviceConfigurationUpdate { get; }

        bool HasSettingsError(SettingsError error);

        void AddSettingsError(SettingsError error);

        bool HasError { get; }

        /// <summary>
        /// Exposed as a mutable IList, so callers can add their running playback tasks to it.
        /// </summary>
        IList<Task> AudioPlaybacks { get; }

        Task AwaitAllRunningsTasksAsync();

        bool HasProcessedAnything { get; }

        /// <summary>
        /// Nullable, so code reading it must handle a missing device id.
        /// </summary>
        int? NeonDeviceId { get; }

#pragma warning disable SA1623 // Property's documentation summary text should begin with 'Gets or sets'
        /// <summary>
        /// True if there was a problem communicating with the backend.
        /// Can be used to stop periodic background task e.g. for the firmware.
        /// Backend can still be reachable for audio files upload and protocols.
        /// </summary>
        bool BackendIsNotReachable { get; set; }
#pragma warning restore SA1623
    }
}
