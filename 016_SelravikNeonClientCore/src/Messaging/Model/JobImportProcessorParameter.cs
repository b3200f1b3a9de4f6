/*
 * Processor parameter for a job import run that carries the client job import settings. The
 * parameterless constructor creates its own Semaphore.
 */
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class JobImportProcessorParameter : ProcessorParameterBase
{
    public JobImportProcessorParameter() : this(new Semaphore())
    {
    }

    public JobImportProcessorParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }

    public JobImportSettingsModelForClient Settings { get; set; }
}
