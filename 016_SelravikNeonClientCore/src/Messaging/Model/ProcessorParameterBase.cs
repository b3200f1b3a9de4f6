/*
 * Base for processor parameters. It adds the device, its adapter and the shared process state to
 * the processing-finished handshake of ViewParameterBase.
 */
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public abstract class ProcessorParameterBase : ViewParameterBase
{
    protected ProcessorParameterBase(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }

    public IDevice Device { get; set; }

    public IDeviceAdapter Adapter { get; set; }
    public IProcessState ProcessState { get; set; }
}
