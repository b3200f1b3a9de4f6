/*
 * Applies a pending configuration update from the backend to one connected device and then reports
 * the outcome back to the backend. ExecuteProcessConcreteAsync drives the sequence. It fetches the
 * pending update, writes its values and workflows inside an adapter start/finish bracket, and
 * formats or resets the card only when no error occurred. It then syncs the time, refreshes the
 * welcome screen, applies custom defaults and forced values, and uploads what the device now
 * holds. Every result is recorded on the shared update State: FinishUpdateOnDeviceAsync reads its
 * HasUpdates, and GetUpdateState reads its HasError. Most adapter calls run through Task.Run.
 */
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.Client.Core.Web.Endpoint;
using Selravik.Neon.DeviceConfiguration.Shared;
using Selravik.Neon.DeviceConfiguration.Shared.Extensions;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.DeviceConfiguration.Shared.Model;
using Selravik.Neon.Web.Contracts.Types;
using Selravik.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IDevice = Selravik.Neon.Client.Core.Device.IDevice;
using DeviceConfigurationUpdateState = Selravik.Neon.Web.Contracts.Types.DeviceConfigurationUpdateState;

namespace Selravik.Neon.Client.Processor
{
    /// <summary>
    /// Runs one configuration update pass for the device held in Parameter, with results
    /// accumulated in base.State.DeviceConfigurationUpdate.
    /// </summary>
    public class DeviceConfigurationUpdateProcessor : ProcessorBase<DeviceConfigurationUpdateProcessorParameter>
    {
        private readonly IDeviceConfigurationEndpoint _endpoint;

        public DeviceConfigurationUpdateProcessor(IWebClient webClient, INeonClientLocalizationService localizationService, IDeviceManager deviceManager, IWpfDispatcher wpfDispatcher, ITaskDelayer taskDelayer, ILogger logger)
            : base(localizationService, deviceManager, wpfDispatcher, taskDelayer, logger)
        {
            // Only the device-configuration endpoint of the web client is kept; every backend call
            // in this class goes through it.
            _endpoint = webClient.DeviceConfiguration;
        }

        protected override async Task ExecuteProcessConcreteAsync()
        {
            try
            {
                ViewModel.ReportProgress(LocalizationService.GetLocalizedString("DeviceConfigurationUpdate"));

                // The pending update supplies the values to write, the maintenance flags (format,
                // reset, time sync) and the forced-update markers used by later steps.
                var pendingUpdate = await _endpoint.GetPendingUpdateAsync(DeviceId);

                // Sections come from the pending update's device type here, whereas the
                // custom-default and forced-value steps derive them from the connected device's
                // own type via GetDeviceType.
                var sections = pendingUpdate.DeviceType.GetAllSections();

                // Opens the adapter's update bracket; the finally below guarantees the matching
                // finish even if a value or workflow write throws.
                await StartUpdateOnDeviceAsync();
                try
                {
                    // When ShouldUpdateValues is false, the start/finish bracket still runs but
                    // nothing is written.
                    if (State.ShouldUpdateValues)
                    {
                        foreach (var value in pendingUpdate.Values)
                        {
                            // UpdateValueOnDeviceAsync catches its own exceptions and records
                            // them, so one failing value does not stop the remaining values from
                            // being written.
                            await UpdateValueOnDeviceAsync(value, sections);
                        }

                        // Workflows are written only in the same branch as the values, after all
                        // of them.
                        State.UpdateWorkflowResult = await UpdateWorkflowsOnDeviceAsync();
                    }
                }
                finally
                {
                    // Finishing passes State.HasUpdates, so the adapter learns whether anything
                    // was actually changed.
                    await FinishUpdateOnDeviceAsync();
                }

                // No need to do additional things when configuration update fails.
                if (!State.HasError)
                {
                    // Format runs before reset, and both are skipped entirely when an error was
                    // recorded.
                    await FormatCardIfRequested(pendingUpdate);
                    await ResetToFactoryDefaultIfRequested(pendingUpdate);
                }

                // It is neccessary that sync computer time also runs when an error occured.
                await SyncComputerTime(pendingUpdate);

                // Runs regardless of the error state, like the time sync above.
                await UpdateWelcomeScreen();

                // The forced default values have be done after everything else, to make sure, that they are not overwritten by something else.
                // In addition doing this at the end, makes it possible, to transmitt these values to the backend.
                await SetCustomDefaultValuesAsync(pendingUpdate);

                // Forced values are written after the custom defaults, so a forced value for the
                // same entry wins.
                await UpdateForcedValuesOnDeviceAsync(pendingUpdate);

                // Upload failures are caught inside this method and stored on ConfigurationUpload,
                // so they do not reach the outer catch.
                await SendDeviceConfigurationToBackendAsync();
            }
            catch (Exception exception)
            {
                // Any exception escaping the steps above skips all later steps; it is stored on
                // the state and logged with its full text.
                State.Exception = exception;
                Logger.Error($"error while updating device configuration for device {DeviceId}: {exception.Message}{Environment.NewLine}{exception}");
            }
            finally
            {
                // Always reports the final Success or Failed state, whether or not an exception
                // occurred.
                await SendUpdateStateToBackendAsync();
            }
        }

        /// <summary>
        /// Fetches the workflows the backend prepared for this device and writes them through the
        /// adapter on a background task; the adapter's result array becomes UpdateWorkflowResult.
        /// </summary>
        private async Task<UpdateWorkflowsResult[]> UpdateWorkflowsOnDeviceAsync()
        {
            return await Task.Run(
                async () =>
                {
                    var workflows = (await _endpoint.GetWorkflowsPreparedForDevice(DeviceId)).ToArray();
                    return Adapter.WriteWorkflows(Parameter.Device, workflows);
                });
        }

        private async Task SendUpdateStateToBackendAsync()
        {
            var deviceConfigurationUpdateState = GetUpdateState();
            await _endpoint.FinishDeviceUpdate(DeviceId, deviceConfigurationUpdateState);
        }

        /// <summary>
        /// Maps the error flag to one of two states: no error gives Success, anything else gives
        /// Failed.
        /// </summary>
        private DeviceConfigurationUpdateState GetUpdateState()
        {
            if (!State.HasError)
            {
                return DeviceConfigurationUpdateState.Success;
            }

            return DeviceConfigurationUpdateState.Failed;
        }

        /// <summary>
        /// Uploads the device's current values and workflows, then shows a success or failure
        /// message with a UI delay after it.
        /// </summary>
        private async Task SendDeviceConfigurationToBackendAsync()
        {
            try
            {
                ViewModel.ReportProgress(LocalizationService.GetLocalizedString("TextDeviceConfigurationTransmitting"));

                await SendDeviceConfigurationValuesToBackendAsync();
                await SendWorkflowsToBackendAsync();

                await DelayUiAsync();

                ViewModel.ReportProgress(LocalizationService.GetLocalizedString("TextDeviceConfigurationTransmissionSuccessful"));

                await DelayUiAsync();
            }
            catch (Exception exception)
            {
                // The exception is not rethrown; only its message is kept, so the final update
                // state is still sent afterwards.
                State.ConfigurationUpload.ErrorMessage = exception.Message;
                ViewModel.ReportProgress(LocalizationService.GetLocalizedString("TextDeviceConfigurationTransmissionFailed"));

                await DelayUiAsync();
            }
        }

        /// <summary>
        /// Reads the current values of three keyword entries and writes replacements only where
        /// needed. If the Keyword 3 or Keyword 4 display name is null or empty, it writes "Keyword
        /// 3" or "Keyword 4", unless a forced update for that entry is pending. If the obligatory
        /// keyword selection is not "True", it writes true without a protocol entry. For example, a
        /// device value of "False" differs from true.ToString(), which is "True", so the selection
        /// is rewritten.
        /// </summary>
        private async Task SetCustomDefaultValuesAsync(DeviceConfigurationPendingUpdate pendingUpdate)
        {
            var ids = ConfigurationEntryIds.Instance;

            var sections = GetDeviceType(Parameter.Device).GetAllSections();

            var idsWithCustomDefaultValue = new[]
            {
                ids.Keyword_Keyword3DisplayName,
                ids.Keyword_Keyword4DisplayName,
                ids.Keyword_ObligatoryKeywordSelection
            };

            // The entry list is limited to the three ids; GetPendingValue later uses Single on it
            // and throws if an id is missing or appears twice.
            var configurationEntries = GetConfigurationEntries(Parameter.Device)
                .Where(x => x.Id.In(idsWithCustomDefaultValue))
                .ToList();

            var deviceConfigurationValues = await ReadDeviceConfigurationValuesAsync(Parameter.Device, configurationEntries);

            // If the device returned no value for an id, Any is false and the entry counts as not
            // empty, so nothing is written for it.
            var isKeyword3Empty = deviceConfigurationValues.Any(x => x.ConfigurationEntryId == ids.Keyword_Keyword3DisplayName && string.IsNullOrEmpty(x.Value));
            var isKeyword4Empty = deviceConfigurationValues.Any(x => x.ConfigurationEntryId == ids.Keyword_Keyword4DisplayName && string.IsNullOrEmpty(x.Value));

            var isObligatoryKeywordSelectionNotDefault = deviceConfigurationValues
                .Where(x => x.ConfigurationEntryId == ids.Keyword_ObligatoryKeywordSelection)
                .Any(x => x.Value != GetObligatoryKeywordSelectionPendingValue().TargetValue);

            // The start/finish bracket is opened only when at least one of the three conditions
            // calls for a write.
            if (isKeyword3Empty || isKeyword4Empty || isObligatoryKeywordSelectionNotDefault)
            {
                await StartUpdateOnDeviceAsync();
                try
                {
                    // A pending forced update for the same entry is skipped here because
                    // UpdateForcedValuesOnDeviceAsync runs afterwards and would overwrite it.
                    if (isKeyword3Empty && !IsForceUpdateSet(ids.Keyword_Keyword3DisplayName))
                    {
                        await UpdateValueOnDeviceAsync(GetPendingValue(ids.Keyword_Keyword3DisplayName, "Keyword 3"), sections);
                    }

                    if (isKeyword4Empty && !IsForceUpdateSet(ids.Keyword_Keyword4DisplayName))
                    {
                        await UpdateValueOnDeviceAsync(GetPendingValue(ids.Keyword_Keyword4DisplayName, "Keyword 4"), sections);
                    }

                    if (isObligatoryKeywordSelectionNotDefault)
                    {
                        // hideInProtocolView is true, so this write is recorded but flagged to
                        // stay out of the protocol view.
                        await UpdateValueOnDeviceAsync(GetObligatoryKeywordSelectionPendingValue(), sections, true);
                    }
                }
                finally
                {
                    await FinishUpdateOnDeviceAsync();
                }
            }

            DeviceConfigurationPendingValue GetObligatoryKeywordSelectionPendingValue()
            {
                return GetPendingValue(ids.Keyword_ObligatoryKeywordSelection, true);
            }

            DeviceConfigurationPendingValue GetPendingValue(string id, object value)
            {
                var configurationEntry = configurationEntries.Single(x => x.Id == id);

                // The target value is the argument's ToString(), and ForceUpdate is false for
                // these generated values.
                return new DeviceConfigurationPendingValue(configurationEntry.Id, configurationEntry.Caption, value.ToString(), false);
            }

            bool IsForceUpdateSet(string configurationEntryId)
            {
                // True only if the pending update holds a value for this entry with ForceUpdate
                // set.
                return pendingUpdate.Values.Any(x => x.ConfigurationEntryId == configurationEntryId && x.ForceUpdate);
            }
        }

        /// <summary>
        /// Writes one value and records its outcome in State.ProcessedValues. Entries with
        /// HasSpecialHandlingOnClient are skipped without a record. A write whose result is
        /// ValueIsSameAsOnDevice is not recorded. Any exception, including a failed entry lookup,
        /// is recorded on the processed value and swallowed.
        /// </summary>
        private async Task UpdateValueOnDeviceAsync(DeviceConfigurationPendingValue pendingValue, IReadOnlyList<IConfigurationSection> sections, bool hideInProtocolView = false)
        {
            try
            {
                var configurationEntry = sections.GetConfigurationEntry(pendingValue.ConfigurationEntryId);

                if (!configurationEntry.HasSpecialHandlingOnClient)
                {
                    var result = await UpdateOnDeviceAsync(pendingValue, configurationEntry);

                    if (result.ChangeType != ChangeTypeEnum.ValueIsSameAsOnDevice)
                    {
                        State.ProcessedValues.Add(new DeviceConfigurationProcessedValue(pendingValue)
                        {
                            OldValue = result.OldValueOnDevice,
                            HideInProtocolView = hideInProtocolView,
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                State.ProcessedValues.Add(new DeviceConfigurationProcessedValue(pendingValue)
                {
                    Exception = ex,
                });
            }
        }

        private IDeviceAdapter Adapter => Parameter.Adapter;

        /// <summary>
        /// Hides base.State, so State in this class always means the configuration-update
        /// sub-state.
        /// </summary>
        private IDeviceConfigurationUpdateState State => base.State.DeviceConfigurationUpdate;

        /// <summary>
        /// Throws InvalidOperationException when NeonDeviceId is null; any backend call that needs
        /// the id fails this way.
        /// </summary>
        private int DeviceId => base.State.NeonDeviceId ?? throw new InvalidOperationException();

        private async Task<UpdateDeviceConfigurationValueResult> UpdateOnDeviceAsync(DeviceConfigurationPendingValue pendingValue, IConfigurationEntry configurationEntry)
        {
            return await Task.Run(() => Parameter.Adapter.UpdateDeviceConfigurationValue(Parameter.Device, configurationEntry, pendingValue.TargetValue));
        }

        /// <summary>
        /// Reads only the entries marked CanReadFromDevice, across all sections of the device's
        /// type.
        /// </summary>
        private async Task<IReadOnlyList<DeviceConfigurationValue>> ReadDeviceConfigurationValuesAsync(IDevice device)
        {
            var configurationEntries = GetConfigurationEntries(device).Where(x => x.CanReadFromDevice);

            return await ReadDeviceConfigurationValuesAsync(device, configurationEntries);
        }

        private async Task<IReadOnlyList<DeviceConfigurationValue>> ReadDeviceConfigurationValuesAsync(IDevice device, IEnumerable<IConfigurationEntry> configurationEntries)
        {
            return await Task.Run(() => Parameter.Adapter.ReadDeviceConfigurationValues(device, configurationEntries));
        }

        /// <summary>
        /// Maps the device's Guid type to the enum and throws NotSupportedException when no mapping
        /// exists.
        /// </summary>
        private static DeviceTypeEnum GetDeviceType(IDevice device)
        {
            var mapped = DeviceTypeEnumHelpers.MapFromGuidDeviceType(device.Type);

            if (mapped == null)
            {
                throw new NotSupportedException("device type is not supported.");
            }

            return mapped.Value;
        }

        private static IEnumerable<IConfigurationEntry> GetConfigurationEntries(IDevice device)
        {
            return GetDeviceType(device).GetAllSections().SelectMany(x => x.ConfigurationEntries);
        }

        private async Task SendDeviceConfigurationValuesToBackendAsync()
        {
            var deviceConfigurationValues = await ReadDeviceConfigurationValuesAsync(Parameter.Device);

            // The obligatory keyword selection entry is filtered out of the upload; every other
            // read value is sent.
            var deviceConfigurationValuesToSendToBackend = RemoveClientOnlyDeviceConfigurationValues(deviceConfigurationValues);

            await _endpoint.UpdateDeviceConfigurationFromDeviceAsync(DeviceId, deviceConfigurationValuesToSendToBackend);
        }

        private List<DeviceConfigurationValue> RemoveClientOnlyDeviceConfigurationValues(IReadOnlyList<DeviceConfigurationValue> deviceConfigurationValues)
        {
            return deviceConfigurationValues.Where(x => x.ConfigurationEntryId != ConfigurationEntryIds.Instance.Keyword_ObligatoryKeywordSelection).ToList();
        }

        private async Task SendWorkflowsToBackendAsync()
        {
            // Workflows are read back from the device rather than reusing the ones written
            // earlier.
            var workflows = await Task.Run(() => Parameter.Adapter.ReadWorkflows(Parameter.Device));

            await _endpoint.UpdateWorkflowsFromDeviceAsync(DeviceId, workflows);
        }

        private async Task StartUpdateOnDeviceAsync()
        {
            await Task.Run(() => Adapter.StartUpdateDeviceConfiguration(Parameter.Device));
        }

        private async Task FinishUpdateOnDeviceAsync()
        {
            // Passes HasUpdates at the moment of finishing; each bracket in this class reports the
            // flag as it stands then.
            await Task.Run(() => Adapter.FinishUpdateDeviceConfiguration(Parameter.Device, State.HasUpdates));
        }

        private async Task FormatCardIfRequested(DeviceConfigurationPendingUpdate pendingUpdate)
        {
            // Formats only when the pending value for Device_Format reads as true;
            // HasFormattedCard is set only after the adapter call completes.
            if (pendingUpdate.Values.GetValueOrDefault<bool>(ConfigurationEntryIds.Instance.DeviceSpecific.Device_Format))
            {
                await Task.Run(() => Adapter.FormatCardAsync(Parameter.Device));
                State.HasFormattedCard = true;
            }
        }

        private async Task ResetToFactoryDefaultIfRequested(DeviceConfigurationPendingUpdate pendingUpdate)
        {
            // Same pattern as the format step, keyed on Device_Reset.
            if (pendingUpdate.Values.GetValueOrDefault<bool>(ConfigurationEntryIds.Instance.DeviceSpecific.Device_Reset))
            {
                await Task.Run(() => Adapter.ResetToFactoryDefault(Parameter.Device));

                State.HasResettedToFactoryDefault = true;
            }
        }

        /// <summary>
        /// Called even after errors; the flag and log line are set only when the adapter call
        /// returns normally.
        /// </summary>
        private async Task SyncComputerTime(DeviceConfigurationPendingUpdate pendingUpdate)
        {
            if (pendingUpdate.ShouldSyncComputerTime)
            {
                await Task.Run(() => Adapter.SyncComputerTime(Parameter.Device));

                State.HasUpdatedComputerTime = true;
                Logger.Info("The computer time has been successfully synchronized.");
            }
        }

        private async Task UpdateWelcomeScreen()
        {
            // The path is resolved against the application's base directory.
            State.HasUpdatedWelcomeScreen = await Adapter.UpdateWelcomeScreenAsync(Parameter.Device, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\welcome.bmp"));
        }

        private async Task UpdateForcedValuesOnDeviceAsync(DeviceConfigurationPendingUpdate pendingUpdate)
        {
            // Returns early so that no start/finish bracket is opened when no value is forced.
            if (!pendingUpdate.Values.Any(x => x.ForceUpdate))
            {
                return;
            }

            await StartUpdateOnDeviceAsync();
            try
            {
                var forcedValues = pendingUpdate.Values.Where(x => x.ForceUpdate);
                var sections = GetDeviceType(Parameter.Device).GetAllSections();

                foreach (var value in forcedValues)
                {
                    // Each forced value goes through the same recording and exception handling as
                    // ordinary values.
                    await UpdateValueOnDeviceAsync(value, sections);
                }
            }
            finally
            {
                await FinishUpdateOnDeviceAsync();
            }
        }
    }
}
