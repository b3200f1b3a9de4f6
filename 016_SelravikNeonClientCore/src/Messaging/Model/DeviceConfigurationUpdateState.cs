/*
 * Collects the results of a device configuration update: per-value outcomes, workflow results, a
 * connection error or exception, and action flags. The error and update checks are computed from
 * these collections on each read, so they follow the current lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.DeviceConfiguration.Web.Model;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class DeviceConfigurationUpdateState : IDeviceConfigurationUpdateState
{
    public List<DeviceConfigurationProcessedValue> ProcessedValues { get; } = new List<DeviceConfigurationProcessedValue>();
    public UpdateWorkflowsResult[] UpdateWorkflowResult { get; set; } = Array.Empty<UpdateWorkflowsResult>();
    public DeviceConfigurationStateErrorEnum? ConnectionError { get; set; }
    public IDeviceConfigurationUpload ConfigurationUpload { get; } = new DeviceConfigurationUpload();

    public bool HasUpdates => ProcessedValues.Any() || HasChangedWorkflows;

    /// <summary>
    /// Any one of these is enough: a connection error code, a top-level exception, or at least one
    /// value or workflow result carrying an exception.
    /// </summary>
    public bool HasError => ConnectionError.HasValue || Exception != null || UpdatedValuesWithErrorCount > 0;

    public Exception Exception { get; set; }

    /// <summary>
    /// For example, two processed values and one workflow result with exceptions give 3.
    /// </summary>
    public int UpdatedValuesWithErrorCount =>
        ProcessedValues.Count(x => x.Exception is not null) +
        UpdateWorkflowResult.Count(x => x.Exception is not null);

    public bool ShouldUpdateValues { get; set; }

    public bool HasUpdatedComputerTime { get; set; }
    public bool HasUpdatedWelcomeScreen { get; set; }
    public bool HasFormattedCard { get; set; }
    public bool HasResettedToFactoryDefault { get; set; }
    public bool IsDeviceConfigurationSupported { get; set; }

    /// <summary>
    /// Workflow results whose old and new values are equal are not updates. HasUpdates can
    /// therefore stay false even when workflow results exist.
    /// </summary>
    public bool HasChangedWorkflows => UpdateWorkflowResult.Any(x => x.NewValue != x.OldValue);

    public class DeviceConfigurationUpload : IDeviceConfigurationUpload
    {
        public string ErrorMessage { get; set; }

        public bool HasError => ErrorMessage is not null;
    }
}
