/*
 * View parameter carrying customer settings for the support view. It creates its own Semaphore
 * when built without one.
 */
using Selravik.Neon.Web.Contracts.Models;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class SupportViewParameter : ViewParameterBase
{
    public SupportViewParameter() : this(new Semaphore())
    {
    }

    public SupportViewParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }

    public CustomerSettingsModel CustomerSettings { get; set; }
}
