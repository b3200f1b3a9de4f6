/*
 * Processor parameter for a device configuration update that adds nothing to its base. The
 * parameterless constructor creates its own Semaphore.
 */
namespace Selravik.Neon.Client.Core.Messaging.Model;

public class DeviceConfigurationUpdateProcessorParameter : ProcessorParameterBase
{
    public DeviceConfigurationUpdateProcessorParameter() : this(new Semaphore())
    {
    }

    public DeviceConfigurationUpdateProcessorParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }
}
