/*
 * Runs a device firmware update as one processor step and shows its progress in a view model.
 * SetViewModelProperties fills in localized texts, choosing each by whether the change is a
 * downgrade and whether the view is mobile. ExecuteProcessConcreteAsync reads the update data
 * through the parameter's adapter, attaches progress, completion and failure handlers, starts the
 * update and then waits on a semaphore. The completion or failure handler runs through the WPF
 * dispatcher, detaches the handlers, records the outcome in State.FirmwareUpdate and releases that
 * semaphore, which lets the execute method return.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;

namespace Selravik.Neon.Client.Processor
{
    public class FirmwareUpdateProcessor : ProcessorBase<FirmwareProcessorParameter>
    {
        /// <summary>
        /// ExecuteProcessConcreteAsync waits on this semaphore, and the completion and failure
        /// handlers each release it to signal that the update has ended.
        /// </summary>
        private readonly ISemaphore _firmwareUpdateFinishedSemaphore;

        public FirmwareUpdateProcessor(
            INeonClientLocalizationService localizationService, 
            IDeviceManager deviceManager, 
            IWpfDispatcher wpfDispatcher, 
            ISemaphore semaphore, 
            ITaskDelayer taskDelayer, 
            ILogger logger) 
                : base(localizationService, deviceManager, wpfDispatcher, taskDelayer, logger)
        {
            _firmwareUpdateFinishedSemaphore = semaphore;
        }

        protected override void SetViewModelProperties()
        {
            base.SetViewModelProperties();

            var currentVersion = ViewModel.Device?.FirmwareVersion;
            var targetVersion = Parameter?.TargetVersion;

            var isDowngrade = FirmwareVersion.GetIsDowngrade(currentVersion, targetVersion);
            var statusInitializeText = isDowngrade ? "TextFirmwareDowngradeStatusInitialize" : "TextFirmwareUpgradeStatusInitialize";
            var mobileStatusInitializeText = isDowngrade ? "TextFirmwareMobileDowngradeStatusInitialize" : "TextFirmwareMobileUpgradeStatusInitialize";

            ViewModel.Status = LocalizationService.GetLocalizedString(ViewModel.IsMobile ? mobileStatusInitializeText : statusInitializeText);
            ViewModel.NeedsConfirmation = Parameter.NeedsConfirmation;
            var manualUpdateInfoText = isDowngrade ? "TextManualFirmwareDowngrade" : "TextManualFirmwareUpgrade";
            ViewModel.ManualUpdateInfo = LocalizationService.GetLocalizedString(manualUpdateInfoText, ViewModel.Device?.DisplayName, currentVersion, targetVersion);
            var updateButtonTextId = isDowngrade ? "UpdateButtonDowngradeCaption" : "UpdateButtonUpgradeCaption";
            // The caption is upper-cased with the current UI culture, so the casing follows the
            // user's interface language.
            ViewModel.UpdateButtonCaption = LocalizationService.GetLocalizedString(updateButtonTextId).ToUpper(CultureInfo.CurrentUICulture);
        }

        protected override async Task ExecuteProcessConcreteAsync()
        {
            var releaseExpected = false;
            try
            {
                // Shows an indeterminate progress bar with no percent until the adapter reports
                // real progress.
                ReportFirmwareUpdateProgress(true);
                var adapter = Parameter.Adapter;

                var firmwareUpdateData = adapter.GetFirmwareUpdateData(Parameter.Device, Parameter.FirmwareFilePath);
                // A null result means the update cannot start. The failure handler is called
                // directly with the adapter as sender, and releaseExpected is set first so the
                // finally block waits for the release that the handler gives.
                if (firmwareUpdateData == null)
                {
                    releaseExpected = true;
                    FirmwareUpdateFailedAsync(adapter, new DeviceErrorEventArgs(Parameter.Device, "Firmware update data could not be read."));
                    return;
                }

                // The target version stored in state comes from the update data, while the
                // progress and status texts use Parameter.TargetVersion.
                State.FirmwareUpdate.TargetVersion = firmwareUpdateData.TargetVersion;
                State.FirmwareUpdate.CurrentVersion = Parameter.Device.FirmwareVersion;
                // The handlers are attached before the update starts, so events the adapter raises
                // during UpdateFirmwareAsync reach them.
                adapter.FirmwareUpdateProgress += FirmwareUpdateProgress;
                adapter.FirmwareUpdateCompleted += FirmwareUpdateCompletedAsync;
                adapter.FirmwareUpdateFailed += FirmwareUpdateFailedAsync;
                // This is set only after all three handlers are attached. From here on, a
                // completion or failure event is how the semaphore gets released.
                releaseExpected = true;

                await DelayUiAsync();
                await adapter.UpdateFirmwareAsync(firmwareUpdateData);
            }
            finally
            {
                // Waits for a release once one is expected, including after the early return for
                // missing update data. That path relies on FirmwareUpdateFailedAsync releasing the
                // semaphore. If an exception is thrown before the handlers are attached, nothing
                // releases it, so no wait happens then.
                if (releaseExpected)
                {
                    await _firmwareUpdateFinishedSemaphore.WaitForReleaseAsync();
                }
            }
        }

        protected override void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // On cancel the versions are taken from the parameter, because update data may never
            // have been read, and the update is marked canceled before the base class handles the
            // click.
            State.FirmwareUpdate.TargetVersion = Parameter?.TargetVersion;
            State.FirmwareUpdate.CurrentVersion = Parameter?.Device?.FirmwareVersion;
            State.FirmwareUpdate.UpdateCanceled = true;
            this.Logger.Info($"Skipped firmware upgrade / downgrade for device {Parameter?.Device?.Name} ({Parameter?.Device?.SerialNumber}) from {State.FirmwareUpdate.CurrentVersion} to {State.FirmwareUpdate.TargetVersion}");

            base.OnCancelButtonClicked(sender, e);
        }

        private void FirmwareUpdateProgress(object sender, OperationProgressEventArgs e)
        {
            // The adapter's mode and percent are passed on unchanged. The title is rebuilt on
            // every event from the device's version and the parameter's target.
            ReportFirmwareUpdateProgress(e.ShowIndeterminate, e.Percent);
        }

        private void ReportFirmwareUpdateProgress(bool showIndeterminate, int? percent = null)
        {
            var currentVersion = Parameter.Device.FirmwareVersion;
            var targetVersion = Parameter.TargetVersion;
            var isDowngrade = FirmwareVersion.GetIsDowngrade(currentVersion, targetVersion);
            var titleTextId = isDowngrade ? "TextFirmwareDowngradeInProgress" : "TextFirmwareUpgradeInProgress";
            var title = LocalizationService.GetLocalizedString(titleTextId, currentVersion, targetVersion);
            ViewModel.ReportProgress(title, showIndeterminate, percent);
        }

        private async void FirmwareUpdateCompletedAsync(object sender, DeviceEventArgs e)
        {
            // This changes view model state on the UI thread. Because the release is the last step
            // inside the dispatched action, UpdateSuccessful is already set when the waiting
            // execute method resumes.
            await WpfDispatcher.InvokeAsync(() =>
            {
                ViewModel.IsIndeterminate = false;
                UnregisterEventHandlers(sender);
                State.FirmwareUpdate.UpdateSuccessful = true;
                _firmwareUpdateFinishedSemaphore.Release();
            });
        }

        private async void FirmwareUpdateFailedAsync(object sender, DeviceErrorEventArgs args)
        {
            // The device manager is told that the task failed before the handlers are removed. The
            // semaphore is released last, so State already holds the error message when the
            // waiting method resumes.
            await WpfDispatcher.InvokeAsync(async () =>
            {
                var isDowngrade = FirmwareVersion.GetIsDowngrade(Parameter?.Device?.FirmwareVersion, Parameter?.TargetVersion);

                var statusFailedText = isDowngrade ? "TextFirmwareDowngradeStatusFailed" : "TextFirmwareUpgradeStatusFailed";
                var mobileStatusFailedText = isDowngrade ? "TextFirmwareMobileDowngradeStatusFailed" : "TextFirmwareMobileUpgradeStatusFailed";

                ViewModel.IsIndeterminate = false;
                ViewModel.Status = LocalizationService.GetLocalizedString(ViewModel.IsMobile ? mobileStatusFailedText : statusFailedText);
                await DeviceManager.DeviceTaskFailedAsync(Parameter.TaskId);
                UnregisterEventHandlers(sender);
                State.FirmwareUpdate.UpdateSuccessful = false;
                State.FirmwareUpdate.UpdateFailed = true;
                State.FirmwareUpdate.ErrorMessage = args.ErrorMessage;
                _firmwareUpdateFinishedSemaphore.Release();
            });
        }

        private void UnregisterEventHandlers(object sender)
        {
            // Handlers can only be detached from an IDeviceAdapter sender. Any other sender leaves
            // them attached.
            if (!(sender is IDeviceAdapter adapter))
            {
                return;
            }

            adapter.FirmwareUpdateProgress -= FirmwareUpdateProgress;
            adapter.FirmwareUpdateCompleted -= FirmwareUpdateCompletedAsync;
            adapter.FirmwareUpdateFailed -= FirmwareUpdateFailedAsync;
        }
    }
}
