/*
 * Describes the outcome of one device configuration update: a nullable connection error, an
 * exception, the per-value processing results, flags for individual device actions, the upload
 * part and the workflow results. Get-only members such as HasUpdates, HasError and
 * UpdatedValuesWithErrorCount are left to implementations to compute, while the rest are settable
 * by callers.
 */
using System;
using System.Collections.Generic;
using Selravik.Neon.DeviceConfiguration.Web.Model;
using Selravik.Neon.Client.Core.Device;

namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface IDeviceConfigurationUpdateState
    {
        /// <summary>
        /// Nullable, so an unset state stays distinct from every enum member.
        /// </summary>
        DeviceConfigurationStateErrorEnum? ConnectionError { get; set; }

        bool HasUpdates { get; }

        List<DeviceConfigurationProcessedValue> ProcessedValues { get; }

        bool HasError { get; }

        Exception Exception { get; set; }

        int UpdatedValuesWithErrorCount { get; }

        bool ShouldUpdateValues { get; set; }

        bool HasUpdatedComputerTime { get; set; }

        bool HasUpdatedWelcomeScreen { get; set; }

        bool HasFormattedCard { get; set; }

        bool HasResettedToFactoryDefault { get; set; }

        IDeviceConfigurationUpload ConfigurationUpload { get; }

        UpdateWorkflowsResult[] UpdateWorkflowResult { get; set; }

        bool IsDeviceConfigurationSupported { get; set; }
    }
}
