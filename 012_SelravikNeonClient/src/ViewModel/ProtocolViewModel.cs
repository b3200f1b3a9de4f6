/*
 * Builds the list of protocol entries shown after a client process run, each with a title,
 * optional error or warning text and child sub-items, from an IProcessState. FromProcessState is
 * the entry point: an unreachable backend yields only that error. Otherwise an optional general
 * error comes first, followed by either the job import, device configuration and firmware sections
 * in that order, or one entry explaining why nothing ran. Each section is built by a static method
 * that reads the state, translates keys through the localization service and returns its items;
 * the device configuration section also writes its items to the log. RaiseProtocolClicked lets the
 * view forward a click through the ProtocolClicked event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Selravik.Core.Contracts.Error;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.DeviceConfiguration.Shared.Resources;
using Selravik.Neon.Web.Contracts.Errors;
using Selravik.Neon.Web.Contracts.Mapping;

namespace Selravik.Neon.Client.ViewModel
{
    /// <summary>
    /// Instances are created only through FromProcessState, which fills RootItems once; the view
    /// model holds no other state besides the click event.
    /// </summary>
    public class ProtocolViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised only by RaiseProtocolClicked, always with EventArgs.Empty.
        /// </summary>
        public event EventHandler ProtocolClicked;

        /// <summary>
        /// Replaced by a fresh collection in FromProcessState, so items are not added one by one to
        /// a live collection.
        /// </summary>
        public ObservableCollection<ProtocolViewModelItem> RootItems { get; private set; }

        /// <summary>
        /// Example: a reachable backend with an Unknown settings error and no active operation
        /// gives two root items, the general error followed by the inactive-operations entry.
        /// </summary>
        public static ProtocolViewModel FromProcessState(IProcessState state, IDevice device, INeonClientLocalizationService localizationService, ILogger logger)
        {
            ProtocolViewModel viewModel = new ProtocolViewModel();

            var protocolItems = new List<ProtocolViewModelItem>();

            // An unreachable backend short-circuits every other check, so settings errors and
            // operation results are not shown in that case.
            if (state.BackendIsNotReachable)
            {
                protocolItems.AddRange(GetProtocolsForBackendIsNotReachableError(localizationService));
            }
            else
            {
                if (state.HasSettingsError(SettingsError.Unknown))
                {
                    protocolItems.AddRange(GetProtocolsForGeneralError(localizationService));
                }

                // Each of the three section builders checks its own activation flag as well and
                // can return nothing, so this branch may yield fewer than three sections.
                if (state.OperationActivations.HasAnyActiveOperation)
                {
                    protocolItems.AddRange(GetProtocolsForJobItems(state, localizationService));
                    protocolItems.AddRange(GetProtocolsForDeviceConfigurationUpdate(state, localizationService, logger));
                    protocolItems.AddRange(GetProtocolsForFirmwareUpdate(state, device, localizationService));
                }
                else
                {
                    protocolItems.AddRange(GetProtocolsForAllInactiveOperations(state, localizationService));
                }
            }

            viewModel.RootItems = new ObservableCollection<ProtocolViewModelItem>(protocolItems);

            return viewModel;
        }

        /// <summary>
        /// When job import is inactive, one explanatory item is returned only if the reason is
        /// JobImportDisabled and an empty list otherwise. When it is active, a summary item holding
        /// one sub-item per job is returned, plus a second item for ignored unfinished jobs when
        /// any exist.
        /// </summary>
        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForJobItems(IProcessState state, INeonClientLocalizationService localizationService)
        {
            string Translate(string key) => localizationService.GetLocalizedString(key);

            var protocolItems = new List<ProtocolViewModelItem>();

            if (!state.OperationActivations.IsJobImportActive)
            {
                var isJobImportDisabled = state.OperationActivations.JobImportInactiveReason == JobImportInactiveReason.JobImportDisabled;
                var protocolItem = new ProtocolViewModelItem(Translate("TextJobImportDisabled") + " " + Translate("TextPleaseContactYourAdministrator"));
                // The item is always built, but the Where over the captured flag returns it only
                // when import was disabled; any other inactive reason yields an empty list.
                return new[] { protocolItem }.Where(_ => isJobImportDisabled).ToList();
            }

            // The imported count is passed with separate keys for one, many and zero jobs, so the
            // summary wording follows the count.
            var jobImportSummary = new ProtocolViewModelItem(localizationService.GetLocalizedStringNumerous(state.JobImport.SuccessfullyImportedJobsCount, "TextSingleJobImportedSuccessfully", "TextJobsImportedSuccessfully", "TextZeroJobsImportedSuccessfully"));

            // Errors take precedence: the warning summary is set only when the import has no
            // error, even if warnings exist as well.
            if (state.JobImport.HasError)
            {
                jobImportSummary.ErrorText = localizationService.GetLocalizedStringNumerous(state.JobImport.ErrorCount, "TextSingleError", "TextMultipleErrors");
            }
            else if (state.JobImport.HasWarning)
            {
                jobImportSummary.WarningText = localizationService.GetLocalizedStringNumerous(state.JobImport.WarningCount, "TextSingleWarning", "TextMultipleWarnings");
            }

            // The job sub-items come from a lazy Select, so they are built when AddItems
            // enumerates them.
            jobImportSummary.AddItems(GetJobDetails(state, localizationService));

            protocolItems.Add(jobImportSummary);

            if (state.JobImport.HasIgnoredUnfinishedJobs)
            {
                var unfinishedJobs = new ProtocolViewModelItem(localizationService.GetLocalizedStringNumerous(state.JobImport.IgnoredUnfinishedJobs.Count, "TextSingleIgnoredUnfinishedJob", "TextIgnoredUnfinishedJobs"));
                unfinishedJobs.AddItems(GetUnfinishedJobDetails(state, localizationService));

                protocolItems.Add(unfinishedJobs);
            }

            return protocolItems;
        }

        /// <summary>
        /// Deferred query over the imported jobs; each element becomes one sub-item through the
        /// FileUploadState overload of CreateProtocolItem.
        /// </summary>
        private static IEnumerable<ProtocolViewModelSubItem> GetJobDetails(IProcessState state, INeonClientLocalizationService localizationService)
        {
            return state.JobImport.Jobs.Select(x => CreateProtocolItem(x, localizationService));
        }

        /// <summary>
        /// Same mapping as GetJobDetails, applied to the ignored unfinished jobs.
        /// </summary>
        private static IEnumerable<ProtocolViewModelSubItem> GetUnfinishedJobDetails(IProcessState state, INeonClientLocalizationService localizationService)
        {
            return state.JobImport.IgnoredUnfinishedJobs.Select(x => CreateProtocolItem(x, localizationService));
        }

        /// <summary>
        /// Starts from the file description and then adds error and warning text independently, so
        /// a single job can show both, unlike the summary item.
        /// </summary>
        private static ProtocolViewModelSubItem CreateProtocolItem(FileUploadState uploadState, INeonClientLocalizationService localizationService)
        {
            string Translate(string key) => localizationService.GetLocalizedString(key);

            var jobDetails = CreateProtocolItem(uploadState.File, localizationService);

            if (uploadState.HasError)
            {
                // The localized message delegate is preferred; the raw message is used when the
                // delegate is absent or returns null.
                var errorMessage = uploadState.LocalizedErrorMessage?.Invoke(localizationService) ?? uploadState.ErrorMessage;
                jobDetails.ErrorText = Translate("TextError") + ": " + errorMessage;
            }

            if (uploadState.HasWarning)
            {
                var warningMessage = uploadState.LocalizedWarningMessage?.Invoke(localizationService) ?? uploadState.WarningMessage;
                jobDetails.WarningText = Translate("TextWarning") + ": " + warningMessage;
            }

            return jobDetails;
        }

        /// <summary>
        /// The details text receives the file name, the creation date in the culture's short
        /// general format "g" and the dictation length as hours, minutes and seconds.
        /// </summary>
        private static ProtocolViewModelSubItem CreateProtocolItem(AudioFile file, INeonClientLocalizationService localizationService)
        {
            return new ProtocolViewModelSubItem(localizationService.GetLocalizedString("TextJobDetails",
                file.FileInfo.FileName,
                $"{file.FileInfo.CreationDate:g}",
                $"{file.DictationLength:hh\\:mm\\:ss}"));
        }

        /// <summary>
        /// Uses the device configuration resource manager to translate configuration keys; the
        /// internal overload takes that lookup as a parameter.
        /// </summary>
        private static IEnumerable<ProtocolViewModelItem> GetProtocolsForDeviceConfigurationUpdate(IProcessState state,
            INeonClientLocalizationService localizationService,
            ILogger logger)
        {
            return GetProtocolsForDeviceConfigurationUpdate(state, localizationService, s => DeviceConfigurationResources.ResourceManager.GetString(s), logger);
        }

        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForDeviceConfigurationUpdate(IProcessState state,
            INeonClientLocalizationService localizationService,
            Func<string, string> translateDeviceConfigurationKey,
            ILogger logger)
        {
            string Translate(string key, params object[] formatArgs) => localizationService.GetLocalizedString(key, formatArgs);

            // Nothing is reported when the operation is inactive or the device does not support
            // configuration.
            if (!state.OperationActivations.IsDeviceConfigurationUpdateActive ||
                !state.DeviceConfigurationUpdate.IsDeviceConfigurationSupported)
            {
                return Enumerable.Empty<ProtocolViewModelItem>();
            }

            List<ProtocolViewModelItem> protocolItems = new List<ProtocolViewModelItem>();

            IDeviceConfigurationUpdateState updateState = state.DeviceConfigurationUpdate;

            // An upload failure gets its own item ahead of the main one, with the raw upload error
            // message carried in a sub-item that has no title.
            if (updateState.ConfigurationUpload.HasError)
            {
                var configTransmissionProtocol = new ProtocolViewModelItem(Translate("TextDeviceConfigurationTransmissionFailed"));
                configTransmissionProtocol.ErrorText = Translate("TextError");
                configTransmissionProtocol.AddItem(new ProtocolViewModelSubItem(null, updateState.ConfigurationUpload.ErrorMessage));
                protocolItems.Add(configTransmissionProtocol);
            }

            string headerText;
            // Header priority is error, then performed updates, then the no-pending-update text.
            if (updateState.HasError)
            {
                headerText = Translate("TextDeviceConfigurationUpdateWithError");
            }
            else if (updateState.HasUpdates)
            {
                headerText = Translate("TextDeviceConfigurationUpdatePerformed");
            }
            else
            {
                headerText = Translate("TextDeviceConfigurationNoPendingUpdate");
            }

            ProtocolViewModelItem protocol = new ProtocolViewModelItem(headerText);

            if (updateState.HasError)
            {
                protocol.ErrorText = Translate("TextError");
            }

            // A positive count of failed values replaces the generic error text set just above
            // with a count-based one.
            if (updateState.UpdatedValuesWithErrorCount > 0)
            {
                protocol.ErrorText = localizationService.GetLocalizedStringNumerous(updateState.UpdatedValuesWithErrorCount, "TextSingleError", "TextMultipleErrors");
            }

            var sortedUpdateResults = new List<ProtocolViewModelSubItem>();

            // Each processed value becomes a sub-item titled by its pending value, rendered with
            // the translation delegate and the old value; any exception message goes in as the
            // second argument, and values marked for hiding stay in the list but carry IsHidden.
            sortedUpdateResults.AddRange(updateState.ProcessedValues.Select(v =>
            {
                string exceptionMessage = v.Exception?.Message;
                return new ProtocolViewModelSubItem(v.PendingValue.ToString(translateDeviceConfigurationKey, v.OldValue), exceptionMessage) { IsHidden = v.HideInProtocolView };
            }));

            sortedUpdateResults.AddRange(ConvertUpdateWorkflowResultsToProtocolSubItems(updateState.UpdateWorkflowResult));

            // Processed values and workflow results are merged and sorted together by title, so
            // the two kinds interleave in the output.
            protocol.AddItems(sortedUpdateResults.OrderBy(i => i.Title));

            protocolItems.Add(protocol);

            // The factory reset, card format and welcome screen notices are independent items
            // appended after the main item, in this fixed order.
            if (updateState.HasResettedToFactoryDefault)
            {
                protocolItems.Add(new ProtocolViewModelItem(Translate("TextResettedToFactoryDefault")));
            }

            if (updateState.HasFormattedCard)
            {
                protocolItems.Add(new ProtocolViewModelItem(Translate("TextFormattedMemoryCard")));
            }

            if (updateState.HasUpdatedWelcomeScreen)
            {
                protocolItems.Add(new ProtocolViewModelItem(Translate("TextUpdatedWelcomeScreen")));
            }

            // The whole section, including the upload failure item, is logged before being
            // returned.
            LogProtocolItems("Device Configuration Update", protocolItems, logger);

            return protocolItems;

            // Groups workflow results by keyword number and keeps only groups in which at least
            // one entry's new value differs from its old one. Example: entries for keyword 5 with
            // old "A" and new "B" at index 0, and old "" and new "C" at index 1, produce old "A"
            // and new "B, C", shown as "A --> B, C".
            ProtocolViewModelSubItem[] ConvertUpdateWorkflowResultsToProtocolSubItems(IEnumerable<UpdateWorkflowsResult> updateWorkflowsResults)
            {
                return updateWorkflowsResults.GroupBy(i => i.KeywordNumber).Where(i => i.Any(v => v.NewValue != v.OldValue)).Select(grouping =>
                {
                    var newValues = FormatValues(grouping, x => x.NewValue);
                    var oldValues = FormatValues(grouping, x => x.OldValue);

                    var keyword = grouping.Key;
                    // Exception texts of all entries are joined in index order; when no entry has
                    // an exception this is null.
                    var errorText = FormatValues(grouping, x => FormatException(x.Exception));

                    return new ProtocolViewModelSubItem(Translate("TextWorkflowUpdateProtocolItem", keyword, $"{FormatDeviceConfigurationValue(oldValues)} --> {FormatDeviceConfigurationValue(newValues)}"), errorText);

                    string FormatDeviceConfigurationValue(string values)
                    {
                        if (!string.IsNullOrWhiteSpace(values))
                        {
                            return values;
                        }

                        // Shown when FormatValues found no non-empty value on that side, so a
                        // keyword that gained its first value reads as the "none" text followed by
                        // the new values.
                        return Translate("TextWorkflowUpdateProtocolItemNone");
                    }
                }).ToArray();

                string FormatException(Exception exception)
                {
                    // This service error is translated with its own arguments; every other
                    // exception falls back to its raw message, and a null exception gives null,
                    // which FormatValues then drops.
                    if (exception is ServiceException<ErrorType> { ErrorType: ErrorType.KeywordContainsUnsupportedCharactersInLegacyFirmwareVersion } serviceEx)
                    {
                        return Translate("TextError_KeywordContainsUnsupportedCharactersInLegacyFirmwareVersion", serviceEx.Args);
                    }

                    return exception?.Message;
                }
            }
        }

        /// <summary>
        /// Builds one log message listing each item and its indented sub-items and raises the level
        /// from Info to Error as soon as any item or sub-item has an error.
        /// </summary>
        private static void LogProtocolItems(string title, List<ProtocolViewModelItem> protocol, ILogger logger)
        {
            var logLevel = LogLevel.Info;
            var protocolEntries = protocol.Select(p =>
            {
                var entry = p.Title;
                if (p.HasError)
                {
                    entry += " Error: " + p.ErrorText;
                    logLevel = LogLevel.Error;
                }

                if (p.Items.Any())
                {
                    // Every sub-item of the item is written on its own line with a "  - " prefix,
                    // including those marked hidden.
                    entry += Environment.NewLine + string.Join(Environment.NewLine, p.Items.Select(i =>
                    {
                        var text = "  - " + i.Title;
                        if (i.HasError)
                        {
                            text += " Error: " + i.ErrorText;
                            logLevel = LogLevel.Error;
                        }

                        return text;
                    }));
                }

                return entry;
            });

            // The lazy Select that can set logLevel runs inside this string.Join, so the level is
            // final before the Log call below. The title is underlined with dashes of equal
            // length, for example 27 dashes under "Device Configuration Update".
            var message = "\r\n" + title + "\r\n" + new string('-', title.Length) + "\r\n" + string.Join(Environment.NewLine, protocolEntries) + "\r\n";

            logger.Log(logLevel, null, message);
        }

        /// <summary>
        /// Orders the group by Index, drops values that are null or empty and joins the rest with
        /// ", "; it returns null rather than an empty string when nothing remains. getValue is
        /// evaluated twice per entry, once for the filter and once for the projection.
        /// </summary>
        internal static string FormatValues(IGrouping<int, UpdateWorkflowsResult> g, Func<UpdateWorkflowsResult, string> getValue)
        {
            var values = g.OrderBy(x => x.Index).Where(x => !string.IsNullOrEmpty(getValue(x))).Select(getValue).ToArray();
            if (!values.Any())
            {
                return null;
            }

            return string.Join(", ", values);
        }

        /// <summary>
        /// Maps a firmware update outcome to a pair of text keys and picks the upgrade or downgrade
        /// key by comparing the current and target versions.
        /// </summary>
        public class FirmwareUpdateLocalizations
        {
            private readonly FirmwareLocalization _updateCanceled = new FirmwareLocalization("TextFirmwareUpgradeCanceledFromXtoY", "TextFirmwareDowngradeCanceledFromXtoY");
            private readonly FirmwareLocalization _updateFailed = new FirmwareLocalization("TextFirmwareUpgradeFromXtoY", "TextFirmwareDowngradeFromXtoY");
            private readonly FirmwareLocalization _mobileUpdateSuccessful = new FirmwareLocalization("TextMobileDeviceFirmwareUpgradeFromXtoY", "TextMobileDeviceFirmwareDowngradeFromXtoY");
            private readonly FirmwareLocalization _stationaryUpdateSuccessful = new FirmwareLocalization("TextStationaryDeviceFirmwareUpgradeFromXtoY", "TextStationaryDeviceFirmwareDowngradeFromXtoY");

            public FirmwareUpdateLocalizations(Selravik.Neon.Client.Core.Device.IDevice device, IFirmwareUpdateState updateState, INeonClientLocalizationService localizationService)
            {
                _device = device;
                _updateState = updateState;
                _localizationService = localizationService;
            }

            public string GetLocalizedText()
            {
                var localization = GetLocalization();
                // Both versions are passed as format arguments in the order current, then target.
                string key = IsDowngrade ? localization.DowngradeKey : localization.UpgradeKey;
                return Translate(key, _updateState.CurrentVersion, _updateState.TargetVersion);
            }

            private FirmwareLocalization GetLocalization()
            {
                // Checks run in the order cancel, failure, success, so a state with several flags
                // set reports the first one found.
                if (_updateState.UpdateCanceled)
                {
                    return _updateCanceled;
                }

                if (_updateState.UpdateFailed)
                {
                    return _updateFailed;
                }

                if (_updateState.UpdateSuccessful)
                {
                    // A successful update needs a mobile or stationary device type; any other type
                    // falls through to the exception below.
                    if (_device.Type.IsMobile())
                    {
                        return _mobileUpdateSuccessful;
                    }

                    if (_device.Type.IsStationary())
                    {
                        return _stationaryUpdateSuccessful;
                    }
                }

                // Reached when no outcome flag is set, or on success with a device type that is
                // neither mobile nor stationary.
                throw new ArgumentOutOfRangeException("FirmwareUpdateState");
            }

            private bool IsDowngrade => FirmwareVersion.GetIsDowngrade(_updateState.CurrentVersion, _updateState.TargetVersion);

            private string Translate(string key, params object[] formatArgs) => _localizationService.GetLocalizedString(key, formatArgs);

            /// <summary>
            /// Holds the upgrade and downgrade text keys for one outcome.
            /// </summary>
            private class FirmwareLocalization
            {
                public FirmwareLocalization(string upgradeKey, string downgradeKey)
                {
                    UpgradeKey = upgradeKey;
                    DowngradeKey = downgradeKey;
                }

                public string UpgradeKey { get; }
                public string DowngradeKey { get; }
            }

            /// <summary>
            /// Assigned once in the constructor and read by GetLocalization, IsDowngrade and
            /// Translate.
            /// </summary>
            private readonly IDevice _device;
            private readonly IFirmwareUpdateState _updateState;
            private readonly INeonClientLocalizationService _localizationService;
        }

        /// <summary>
        /// Returns nothing when firmware update is inactive; otherwise it returns exactly one item
        /// describing the outcome.
        /// </summary>
        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForFirmwareUpdate(IProcessState state, IDevice device, INeonClientLocalizationService localizationService)
        {
            string Translate(string key, params object[] formatArgs) => localizationService.GetLocalizedString(key, formatArgs);

            if (!state.OperationActivations.IsFirmwareUpdateActive)
            {
                return Enumerable.Empty<ProtocolViewModelItem>();
            }

            // The constructor only stores its arguments, so building this before the null check is
            // harmless; GetLocalizedText is not called on the no-pending path.
            var localizations = new FirmwareUpdateLocalizations(device, state.FirmwareUpdate, localizationService);

            // A firmware state with no success, failure or cancel flag means nothing was pending.
            // A null FirmwareUpdate is treated the same way.
            if (state.FirmwareUpdate == null || (!state.FirmwareUpdate.UpdateSuccessful && !state.FirmwareUpdate.UpdateFailed && !state.FirmwareUpdate.UpdateCanceled))
            {
                return new[]
                {
                    new ProtocolViewModelItem(Translate("TextNoPendingFirmware"))
                };
            }

            // A failed update gets the generic error text and, when a message exists, a sub-item
            // with no title carrying the prefixed error message.
            if (state.FirmwareUpdate.UpdateFailed)
            {
                var protocolViewModelItem = new ProtocolViewModelItem(localizations.GetLocalizedText())
                {
                    ErrorText = Translate("TextError")
                };

                if (!string.IsNullOrEmpty(state.FirmwareUpdate.ErrorMessage))
                {
                    var subItem = new ProtocolViewModelSubItem(null)
                    {
                        ErrorText = Translate("TextError") + ": " + state.FirmwareUpdate.ErrorMessage
                    };

                    protocolViewModelItem.AddItem(subItem);
                }

                return new[] { protocolViewModelItem };
            }

            // Successful and canceled updates produce a plain item without error text.
            return new[]
            {
                new ProtocolViewModelItem(localizations.GetLocalizedText())
            };
        }

        /// <summary>
        /// Chooses the disabled text when the inactive reason is JobImportDisabled and the
        /// no-license text for any other reason; both end with the contact-your-administrator text.
        /// </summary>
        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForAllInactiveOperations(IProcessState state, INeonClientLocalizationService localizationService)
        {
            string Translate(string key) => localizationService.GetLocalizedString(key);

            var jobImportErrorText = state.OperationActivations.JobImportInactiveReason == JobImportInactiveReason.JobImportDisabled ? Translate("TextJobImportDisabled") : Translate("TextNoLicenseAvailable");
            jobImportErrorText += " " + Translate("TextPleaseContactYourAdministrator");

            return new[]
            {
                new ProtocolViewModelItem(jobImportErrorText)
            };
        }

        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForGeneralError(INeonClientLocalizationService localizationService)
        {
            return GetProtocolsForError(localizationService, "TextSomethingWentWrong");
        }

        internal static IEnumerable<ProtocolViewModelItem> GetProtocolsForBackendIsNotReachableError(INeonClientLocalizationService localizationService)
        {
            return GetProtocolsForError(localizationService, "TextBackendNotReachable");
        }

        /// <summary>
        /// Builds a single item titled with the translated key and marked with the generic error
        /// text.
        /// </summary>
        private static IEnumerable<ProtocolViewModelItem> GetProtocolsForError(INeonClientLocalizationService localizationService, string key)
        {
            string Translate(string textKey) => localizationService.GetLocalizedString(textKey);

            var message = Translate(key);

            return new[]
            {
                new ProtocolViewModelItem(message)
                {
                    ErrorText = Translate("TextError")
                }
            };
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void RaiseProtocolClicked()
        {
            ProtocolClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
