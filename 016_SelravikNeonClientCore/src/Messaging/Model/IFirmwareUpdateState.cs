/*
 * Records one firmware update: the current and target versions, an error message, and three
 * separate settable outcome flags for failure, success and cancellation.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface IFirmwareUpdateState
    {
        FirmwareVersion CurrentVersion { get; set; }

        FirmwareVersion TargetVersion { get; set; }

        string ErrorMessage { get; set; }

        bool UpdateFailed { get; set; }

        bool UpdateSuccessful { get; set; }

        bool UpdateCanceled { get; set; }
    }
}
