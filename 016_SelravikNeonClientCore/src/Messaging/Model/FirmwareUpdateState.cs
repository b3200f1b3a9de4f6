/*
 * Plain settable record of a firmware update outcome. ProcessState reads UpdateFailed for its
 * error check and UpdateSuccessful for HasProcessedAnything.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class FirmwareUpdateState : IFirmwareUpdateState
{
    public bool UpdateSuccessful { get; set; }
    public bool UpdateFailed { get; set; }
    public bool UpdateCanceled { get; set; }
    public FirmwareVersion TargetVersion { get; set; }
    public FirmwareVersion CurrentVersion { get; set; }
    public string ErrorMessage { get; set; }
}
