/*
 * Parameter for a firmware update run. It adds a task id, firmware file path, target version and
 * confirmation flag to the device, adapter and process state of its base.
 */
using Selravik.Neon.Client.Core.Contracts;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class FirmwareProcessorParameter : ProcessorParameterBase
{
    public FirmwareProcessorParameter() : this(new Semaphore())
    {
    }

    public FirmwareProcessorParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }

    public int TaskId { get; set; }
    public string FirmwareFilePath { get; set; }
    public FirmwareVersion TargetVersion { get; set; }
    public bool NeedsConfirmation { get; set; }
}
