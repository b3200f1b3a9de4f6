/*
 * Processor parameter for the protocol dialog with no extra members. The parameterless constructor
 * creates its own Semaphore.
 */
namespace Selravik.Neon.Client.Core.Messaging.Model;

public class ProtocolDialogProcessorParameter : ProcessorParameterBase
{
    public ProtocolDialogProcessorParameter() : this(new Semaphore())
    {
    }

    public ProtocolDialogProcessorParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }
}
