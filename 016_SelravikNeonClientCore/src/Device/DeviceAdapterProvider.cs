/*
 * Connects the device adapters to the backend and to the on-screen application window. It
 * subscribes to each adapter's connect and disconnect events. On a connect, or on an explicit
 * update-now request, it first checks that the backend answers, then queues one execution per
 * device on the execution stack processor. Each queued execution opens the application window and
 * runs job import, device configuration update and firmware update in that order, awaiting each
 * step's user control, then shows a protocol page unless the record of executed process states
 * says to skip it. Three bool flags, the adapters' connected devices and the queue count decide
 * the tray menu's Update Now and Exit items, which are re-sent whenever one of them changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Messaging;
using NAudio.Wave;
using Selravik.Core.Extensions;
using Selravik.Core.Helpers;
using Selravik.Neon.Client.Core.Contracts;
using Selravik.Neon.Client.Core.Extensions;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Services;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.DeviceConfiguration.Shared.Helpers;
using Selravik.Neon.Web.Contracts.Mapping;
using Selravik.Neon.Web.Contracts.Models;
using FirmwareVersion = Selravik.Neon.Client.Core.Contracts.FirmwareVersion;

namespace Selravik.Neon.Client.Core.Device
{
    public class DeviceAdapterProvider : IDeviceAdapterProvider, IDisposable
    {
        /// <summary>
        /// Key handed to Lock.Instance.LockAsync by both device event handlers, which hold the
        /// returned handle for their whole body so that one handler's awaited work finishes before
        /// the other's starts.
        /// </summary>
        private readonly object                        _lock = new object ();
        private readonly ILogger                                            _logger;
        /// <summary>
        /// Enumerated again by every loop, by the sender lookup and by IsAnyDeviceConnected.
        /// </summary>
        private readonly IEnumerable<IDeviceAdapter>                        _adapters;
        private readonly IDeviceManager                                     _deviceManager;
        private readonly IMessenger                                         _messenger;
        private readonly IServiceLocator                                    _serviceLocator;
        private readonly IAudioPlaybackTrayMenu                             _audioPlaybackTrayMenu;
        private readonly ISoundsToPlayService                               _soundsToPlayService;
        private readonly IAudioService                                      _audioService;
        private readonly IFirmwareAutoUpdateService                         _firmwareAutoUpdateService;
        private readonly ISystemUserSessionService                          _systemUserSessionService;
        private readonly IExecutionStackProcessor                           _executionStackProcessor;
        private readonly ISettingsManager                                   _settingsManager;
        private readonly IWebClient                                         _webClient;
        /// <summary>
        /// Per-device record of finished executions: ExecuteAllOperationsAsync asks it whether the
        /// protocol page may be skipped and registers every run with it.
        /// </summary>
        private readonly ExecutedProcessStates                              _executedProcessStates = new ExecutedProcessStates ();
        /// <summary>
        /// Set while an execution's application window is open; disables both Update Now and Exit
        /// in the tray menu.
        /// </summary>
        private          bool                                               _isApplicationWindowDisplaying;
        /// <summary>
        /// Set while the standalone protocol dialog for an unreachable backend is open; disables
        /// Update Now.
        /// </summary>
        private          bool                                               _isStandaloneProtocolWindowDisplaying;
        /// <summary>
        /// Set during the retry loop of IsBackendReachableAsync; disables Update Now.
        /// </summary>
        private          bool                                               _isCheckingReachableBackend;
        /// <summary>
        /// Only stores the dependencies; adapters are not subscribed or initialized until
        /// Initialize runs.
        /// </summary>
        public DeviceAdapterProvider (ILogger                                            logger,
                                      IEnumerable<IDeviceAdapter>                        adapters,
                                      IDeviceManager                                     deviceManager,
                                      IMessenger                                         messenger,
                                      IServiceLocator                                    serviceLocator,
                                      IAudioPlaybackTrayMenu                             audioPlaybackTrayMenu,
                                      ISoundsToPlayService                               soundsToPlayService,
                                      IAudioService                                      audioService,
                                      IFirmwareAutoUpdateService                         firmwareAutoUpdateService,
                                      ISystemUserSessionService                          systemUserSessionService,
                                      IExecutionStackProcessor                           executionStackProcessor,
                                      ISettingsManager                                   settingsManager,
                                      IWebClient                                         webClient)
        {
            _logger                    = logger;
            _adapters                  = adapters;
            _deviceManager             = deviceManager;
            _messenger                 = messenger;
            _serviceLocator            = serviceLocator;
            _audioPlaybackTrayMenu     = audioPlaybackTrayMenu;
            _soundsToPlayService       = soundsToPlayService;
            _audioService              = audioService;
            _firmwareAutoUpdateService = firmwareAutoUpdateService;
            _systemUserSessionService  = systemUserSessionService;
            _executionStackProcessor   = executionStackProcessor;
            _settingsManager           = settingsManager;
            _webClient                 = webClient;
        }
        /// <summary>
        /// Subscribes to and initializes every adapter that is not yet initialized, then starts the
        /// execution stack processor. Skipping adapters that are already initialized keeps a second
        /// call from attaching the handlers twice. An exception from one adapter is logged and the
        /// loop moves on, so the other adapters still start. The handlers are attached before
        /// adapter.Initialize, so they remain attached even when that call throws.
        /// </summary>
        public void Initialize ()
        {
            foreach (var adapter in _adapters)
            {
                try
                {
                    if (adapter.IsInitialized)
                        continue;
                    adapter.DeviceConnected    += OnDeviceConnectedAsync;
                    adapter.DeviceDisconnected += OnDeviceDisconnectedAsync;
                    adapter.Initialize ();
                }
                catch (Exception exception)
                {
                    _logger.Error (exception, exception.Message);
                }
            }
            _executionStackProcessor.StartExecutions ();
        }
        /// <summary>
        /// Reverses Initialize. The execution processor is stopped first, before the adapters are
        /// torn down. Then each adapter that still reports IsInitialized is unsubscribed and
        /// deinitialized, and a failure in one adapter is logged without stopping the rest.
        /// </summary>
        public void Deinitialize ()
        {
            _executionStackProcessor.StopExecutions ();
            foreach (var adapter in _adapters)
            {
                try
                {
                    if (!adapter.IsInitialized)
                        continue;
                    adapter.DeviceConnected    -= OnDeviceConnectedAsync;
                    adapter.DeviceDisconnected -= OnDeviceDisconnectedAsync;
                    adapter.Deinitialize ();
                }
                catch (Exception exception)
                {
                    _logger.Error (exception, exception.Message);
                }
            }
        }
        /// <summary>
        /// Manual update for all connected devices. It checks the backend once for the whole batch,
        /// then queues one execution per device with the UpdateNow trigger; nothing is queued if
        /// the check fails.
        /// </summary>
        public async Task UpdateNowAsync ()
        {
            var (successful, jobImportValidation) = await InitializeExecutionAsync ();
            if (!successful)
                return; // cannot work without connected Backend
            // ToList snapshots each adapter's current device list before queuing, so the loop does
            // not enumerate the live collection.
            foreach (var adapter in _adapters.Where (x => x.ConnectedDevices.Any ()))
                foreach (var device in adapter.ConnectedDevices.ToList ())
                    StackExecution (device, adapter, jobImportValidation, UpdateTrigger.UpdateNow);
        }
        /// <summary>
        /// Common precondition for both update paths. If the backend is unreachable it returns
        /// (false, null), first showing and awaiting the standalone protocol dialog, but only when
        /// some device is connected. Otherwise it returns (true, validation) with the device
        /// manager's job-import check, which is logged when it is invalid.
        /// </summary>
        private async Task<(bool Successful, ValidationResult<bool> JobImportValidation)> InitializeExecutionAsync ()
        {
            if (!await IsBackendReachableAsync ())
            {
                if (IsAnyDeviceConnected) // only show error if device is connected
                    await ShowStandaloneProtocolDialogAsync (new ProcessState (CancellationToken.None) { BackendIsNotReachable = true });
                return (false, null);
            }
            var jobImportValidation = await _deviceManager.CanImportJobsAsync ();
            LogJobImportValidation (jobImportValidation);
            return (true, jobImportValidation);
        }
        /// <summary>
        /// Probes the backend by calling the job-import endpoint through TaskExtensions.Retry. The
        /// count comes from the BackendConnectRetries setting, falling back to 3 when it is null,
        /// and the callback logs before waiting 10 seconds. Any exception that escapes Retry counts
        /// as unreachable and yields false.
        /// </summary>
        private async Task<bool> IsBackendReachableAsync ()
        {
            var backendConnectionRetries = _settingsManager.GetSetting<int?> ("BackendConnectRetries") ?? 3;
            var serverUrl                = WebClient.GetServerUrl (_settingsManager);
            var sw                       = Stopwatch.StartNew ();
            _logger.Info ($"try to reach backend '{serverUrl}'...");
            try
            {
                // The flag is raised for the whole probe and cleared in finally, and the tray menu
                // is re-sent at both ends, so Update Now stays disabled while probing even if the
                // probe throws.
                _isCheckingReachableBackend = true;
                SetTrayMenuState();
                await Selravik.Core.Extensions.TaskExtensions.Retry (
                    async () => await _webClient.JobImport.CanImportJobsAsync (),
                    backendConnectionRetries,
                    () =>
                    {
                        var delay = TimeSpan.FromSeconds (10.0);
                        _logger.Info ($"backend '{serverUrl}' is not reachable, will retry after {delay}...");
                        return Task.Delay (delay);
                    });
                _logger.Info ($"successfully reached backend '{serverUrl}' within {sw.ElapsedMilliseconds} ms.");
                return true;
            }
            catch (Exception exception)
            {
                _logger.Warning (exception, $"cannot reach backend on '{serverUrl}' after {backendConnectionRetries} retries. Current operation will be aborted.");
                return false;
            }
            finally
            {
                _isCheckingReachableBackend = false;
                SetTrayMenuState();
            }
        }
        /// <summary>
        /// Shows a protocol page on its own in a topmost window, for the case where there is no
        /// device execution because the backend is unreachable. The finally block closes the window
        /// and clears the flag even if opening the window or the protocol step throws.
        /// </summary>
        private async Task ShowStandaloneProtocolDialogAsync (ProcessState processState)
        {
            _isStandaloneProtocolWindowDisplaying = true;
            SetTrayMenuState ();
            var applicationWindow = new ApplicationWindowViewParameter { IsAlwaysOnTop = true };
            try
            {
                await OpenDialogAsync (applicationWindow);
                var protocol = new ProtocolDialogProcessorParameter { ProcessState = processState };
                applicationWindow.ShowUserControl ("ProtocolKey", protocol);
                await protocol.WaitForProcessingFinishedAsync ();
            }
            finally
            {
                applicationWindow.CloseDialog ();
                _isStandaloneProtocolWindowDisplaying = false;
                SetTrayMenuState ();
            }
        }
        /// <summary>
        /// Only enqueues the work: the closure captures the device, adapter, validation and
        /// trigger, and the processor supplies the cancellation token when it runs the work. The
        /// device may be gone by then, which ExecuteAsync checks first.
        /// </summary>
        internal void StackExecution (IDevice              device,
                                      IDeviceAdapter       adapter,
                                      ValidationResult<bool> jobImportValidation,
                                      UpdateTrigger        updateTrigger)
            => _executionStackProcessor.AddExecution (async ct => await ExecuteAsync (device, adapter, jobImportValidation, updateTrigger, ct));
        /// <summary>
        /// One queued unit of work for one device: it opens the window, marks it as displaying and
        /// runs the full pipeline.
        /// </summary>
        private async Task ExecuteAsync (IDevice             device,
                                         IDeviceAdapter      adapter,
                                         ValidationResult<bool> jobImportValidation,
                                         UpdateTrigger       updateTrigger,
                                         CancellationToken   ct)
        {
            // Compares by Id against the adapter's current device list. A device that was
            // disconnected while queued is skipped before any window opens.
            if (adapter.ConnectedDevices.All (x => x.Id != device.Id))
                return; // device got disconnected already while queued up for execution
            ProcessState state = null;
            var applicationWindow = await OpenApplicationWindowAsync ();
            _isApplicationWindowDisplaying = true;
            SetTrayMenuState ();
            try
            {
                state = await ExecuteAllOperationsAsync (device, adapter, jobImportValidation, updateTrigger, applicationWindow, ct);
            }
            finally
            {
                // Cleanup order: the window closes and the tray menu is refreshed first, and only
                // then are the state's running tasks awaited, so the window does not stay open
                // while they finish. If the pipeline threw, state is still null and nothing is
                // awaited.
                applicationWindow.CloseDialog ();
                _isApplicationWindowDisplaying = false;
                SetTrayMenuState ();
                if (state != null)
                    await state.AwaitAllRunningsTasksAsync ();
            }
        }
        /// <summary>
        /// Navigates the application window to a minimizable, topmost parameter set and returns
        /// that parameter, so the later steps show their user controls in the same window.
        /// </summary>
        private async Task<ApplicationWindowViewParameter> OpenApplicationWindowAsync ()
        {
            var parameter = new ApplicationWindowViewParameter
            {
                HasMinimizeButton = true,
                IsAlwaysOnTop     = true
            };
            await OpenDialogAsync (parameter);
            return parameter;
        }
        /// <summary>
        /// Runs the per-device pipeline on a fresh ProcessState and returns it. Settings errors are
        /// recorded on the state instead of aborting, and only a server settings error skips all
        /// operations. Without a backend device id every operation is marked inactive. With an id,
        /// the firmware task and its license feed OperationActivations, and the three operations
        /// run in order. In every case the protocol decision follows, and the run is registered
        /// only after ShouldSkipProtocolPage has been asked, so the check only sees earlier runs.
        /// </summary>
        internal async Task<ProcessState> ExecuteAllOperationsAsync (IDevice           device,
                                                                     IDeviceAdapter    adapter,
                                                                     ValidationResult<bool> jobImportValidation,
                                                                     UpdateTrigger     updateTrigger,
                                                                     ApplicationWindowViewParameter applicationWindow,
                                                                     CancellationToken cancellationToken)
        {
            var soundsToPlayContext = new SoundsToPlayContext ();
            var state = new ProcessState (cancellationToken);
            state.JobImport.JobImportValidation = jobImportValidation;
            var (settings, settingsError) = await _deviceManager.GetJobImportSettingsAsync ();
            state.AddSettingsError (settingsError);
            if (!state.HasSettingsError (SettingsError.ServerSettingsError))
            {
                SetAudioPlaybackTrayMenuState (jobImportValidation, settings);
                // Registers or updates the device on the backend; a null result means that none of
                // the operations run.
                var neonDeviceId = await _deviceManager.CreateOrUpdateDeviceAsync (device);
                if (neonDeviceId != null)
                {
                    state.NeonDeviceId = neonDeviceId;
                    var (firmwareUpdateTaskOrNull, hasFirmwareUpdateTaskLicense) = await _deviceManager.GetFirmwareUpdateTaskAsync (device, neonDeviceId.Value);
                    state.OperationActivations = new OperationActivations (hasFirmwareUpdateTaskLicense, device, state.JobImport);
                    await ImportJobsAsync (adapter, device, settings, state, applicationWindow);
                    await UpdateDeviceConfigurationAsync (adapter, device, state, applicationWindow);
                    // The firmware step runs last. It plays the confirmation-dialog sounds even
                    // when no firmware task exists, because they are played before the task check.
                    await UpdateFirmwareAsync (adapter, device, firmwareUpdateTaskOrNull, updateTrigger, settings, state, applicationWindow, soundsToPlayContext);
                }
                else
                {
                    state.OperationActivations = OperationActivations.CreateWithAllInactive ();
                }
            }
            if (_executedProcessStates.ShouldSkipProtocolPage (device, updateTrigger, state))
            {
                _executedProcessStates.RegisterExecution (device, state);
                return state;
            }
            await ShowProtocolAsync (adapter, device, settings, state, applicationWindow, soundsToPlayContext);
            _executedProcessStates.RegisterExecution (device, state);
            return state;
        }
        /// <summary>
        /// Only refreshes the tray menu under the lock, so Update Now reflects the smaller device
        /// count. Executions already queued for the device are dropped later by the Id check in
        /// ExecuteAsync. Exceptions are logged and rethrown, and because the handler is async void
        /// they surface on the captured synchronization context, not in the adapter that raised the
        /// event.
        /// </summary>
        private async void OnDeviceDisconnectedAsync (object sender, DeviceEventArgs args)
        {
            using (await Lock.Instance.LockAsync (_lock))
            {
                try {
                    SetTrayMenuState ();
                }
                catch (Exception exception)
                {
                    _logger.Error (exception, $"An unexpected error occured when disconnecting {args?.Device?.DisplayName}");
                    throw;
                }
            }
        }
        /// <summary>
        /// Refreshes the tray menu, finds the sending adapter in this provider's list by AdapterId,
        /// checks the backend and queues an execution for the new device. The lock is held across
        /// the backend check, including its retry delays and any standalone dialog, so a second
        /// connect waits until this one has queued its work. A sender that is not an
        /// IDeviceAdapter, or whose AdapterId is not in the list, makes the cast or First throw,
        /// and that exception is logged and rethrown.
        /// </summary>
        private async void OnDeviceConnectedAsync (object sender, DeviceEventArgs args)
        {
            using (await Lock.Instance.LockAsync (_lock))
            {
                try
                {
                    SetTrayMenuState ();
                    var adapter = _adapters.First (x => x.AdapterId == ((IDeviceAdapter)sender).AdapterId);
                    var (successful, jobImportValidation) = await InitializeExecutionAsync ();
                    if (!successful)
                        return; // cannot work without connected Backend
                    var updateTrigger = GetUpdateTriggerOnDeviceConnected (args);
                    StackExecution (args.Device, adapter, jobImportValidation, updateTrigger);
                }
                catch (Exception exception)
                {
                    _logger.Error (exception, $"An unexpected error occured when connecting {args?.Device?.DisplayName}");
                    throw;
                }
            }
        }
        /// <summary>
        /// A PluggedInType other than the enum's default value gives DeviceConnected; the default
        /// value gives AppStart. The trigger is passed on to the firmware auto-update check and to
        /// the protocol skip check.
        /// </summary>
        internal static UpdateTrigger GetUpdateTriggerOnDeviceConnected (DeviceEventArgs args)
            => args.Device.PluggedInType != default (DevicePluggedInType) ?
                   UpdateTrigger.DeviceConnected :
                   UpdateTrigger.AppStart;
        /// <summary>
        /// Decides whether the firmware task needs user confirmation: it does when auto-update is
        /// disabled for this trigger and for the device kind (mobile or not). A server settings
        /// error ends the method before any sound plays. A missing task or a firmware file that
        /// cannot be prepared ends it quietly. While the Windows session is locked and confirmation
        /// is needed, the update is recorded as canceled with the current and target versions
        /// instead of showing the firmware control. Otherwise the control runs and is awaited.
        /// </summary>
        private async Task UpdateFirmwareAsync (IDeviceAdapter              adapter,
                                           IDevice                device,
                                           FirmwareUpdateTaskModel task,
                                           UpdateTrigger          updateTrigger,
                                           JobImportSettingsModelForClient settings,
                                           IProcessState          processState,
                                           ApplicationWindowViewParameter applicationWindow,
                                           SoundsToPlayContext    soundsToPlayContext)
        {
            var (isAutoUpdateEnabled, settingsError) = await _firmwareAutoUpdateService.IsAutoUpdateEnabledAsync (device.Type.IsMobile (), updateTrigger);
            processState.AddSettingsError (settingsError);
            if (processState.HasSettingsError (SettingsError.ServerSettingsError))
                return;
            var needsConfirmation = !isAutoUpdateEnabled;
            var soundsToPlay = _soundsToPlayService.GetSoundsToPlayWhenOpeningConfirmationDialog (SoundsToPlayParameters.Create (processState, settings), 
                                                                                                  needsConfirmation, 
                                                                                                  soundsToPlayContext);
            PlaySounds (processState, soundsToPlay, settings);
            if (task == null)
            {
                _logger.Info ($"No pending firmware upgrade / downgrade task found for device {device.Name}, S/N {device.SerialNumber}. Current FW version: {device.FirmwareVersion}");
                return;
            }
            var firmwareFilePath = await _deviceManager.PrepareFirmwareAsync (task);
            if (firmwareFilePath == null)
            {
                return;
            }
            var targetVersion = new FirmwareVersion (task.FirmwareVersion);
            // The non-short-circuit & evaluates both bools; the result is the same as with &&.
            if (_systemUserSessionService.Status == SystemUserSessionStatus.Locked & needsConfirmation)
            {
                processState.FirmwareUpdate.TargetVersion = targetVersion;
                processState.FirmwareUpdate.CurrentVersion = device.FirmwareVersion;
                processState.FirmwareUpdate.UpdateCanceled = true;
                _logger.Info ($"Automatically skipped firmware upgrade / downgrade for device {device.Name} ({device.SerialNumber}) from {device.FirmwareVersion} to {targetVersion} because Windows session is locked and confirmation is needed.");
                return;
            }
            var parameter = new FirmwareProcessorParameter
            {
                TaskId = task.TaskId,
                Device = device,
                Adapter = adapter,
                FirmwareFilePath = firmwareFilePath,
                TargetVersion = targetVersion,
                NeedsConfirmation = needsConfirmation,
                ProcessState = processState
            };
            applicationWindow.ShowUserControl ("FirmwareUpdateKey", parameter);
            await parameter.WaitForProcessingFinishedAsync ();
        }
        /// <summary>
        /// Runs only when activated and when the device type supports configuration. The support
        /// flag, connection error and ShouldUpdateValues are stored on the state before the user
        /// control runs, so the protocol can report them even when the method returns early.
        /// </summary>
        internal async Task UpdateDeviceConfigurationAsync (IDeviceAdapter adapter, IDevice device, IProcessState processState, ApplicationWindowViewParameter applicationWindow)
        {
            if (!processState.OperationActivations.IsDeviceConfigurationUpdateActive)
                return;
            processState.DeviceConfigurationUpdate.IsDeviceConfigurationSupported = DeviceTypeEnumHelpers.IsDeviceConfigurationSupported (device.Type);
            if (!processState.DeviceConfigurationUpdate.IsDeviceConfigurationSupported)
                return; // device type is not supported for updating configuration
            // A missing NeonDeviceId throws here, but within ExecuteAllOperationsAsync this method
            // runs only after the id has been assigned.
            var pendingUpdate = await _deviceManager.GetDeviceConfigurationState (processState.NeonDeviceId ?? throw new InvalidOperationException ());
            processState.DeviceConfigurationUpdate.ConnectionError     = pendingUpdate.Error;
            processState.DeviceConfigurationUpdate.ShouldUpdateValues = pendingUpdate.ShouldUpdateValues;
            if (pendingUpdate.Error != null) // failed to check for pending updates
            {
                _logger.Warning ($"can not check for pending device updates. Error: {pendingUpdate.Error}");
                return;
            }
            var parameter = new DeviceConfigurationUpdateProcessorParameter
            {
                Device            = device,
                Adapter           = adapter,
                ProcessState      = processState,
            };
            applicationWindow.ShowUserControl ("DeviceConfigurationUpdateKey", parameter);
            await parameter.WaitForProcessingFinishedAsync ();
        }
        /// <summary>
        /// When job import is active, it reads the device's file list only to pass its count to the
        /// start-sound choice, plays those sounds, then shows the job import control and awaits it.
        /// The IsJobImportActive value passed to the sound service is true here because of the
        /// early return.
        /// </summary>
        internal async Task ImportJobsAsync (IDeviceAdapter adapter, IDevice device, JobImportSettingsModelForClient settings, IProcessState processState, ApplicationWindowViewParameter applicationWindow)
        {
            if (!processState.OperationActivations.IsJobImportActive)
                return;
            var parameter = new JobImportProcessorParameter
            {
                Device = device,
                Adapter = adapter,
                Settings = settings,
                ProcessState = processState,
            };
            var files = await adapter.GetFileListAsync (device);
            var soundsToPlay = _soundsToPlayService.GetSoundsToPlayWhenStartingJobImport (processState.OperationActivations.IsJobImportActive,
                                                                                          files.Count (),
                                                                                          settings);
            PlaySounds (processState, soundsToPlay, settings);
            applicationWindow.ShowUserControl ("JobImportKey", parameter);
            await parameter.WaitForProcessingFinishedAsync ();
        }
        /// <summary>
        /// Plays the protocol-opening sounds, chosen with the same SoundsToPlayContext that the
        /// firmware step used, then shows the protocol control in the device's window and awaits
        /// it.
        /// </summary>
        internal async Task ShowProtocolAsync (IDeviceAdapter adapter, IDevice device, JobImportSettingsModelForClient settings, IProcessState processState, ApplicationWindowViewParameter applicationWindow, SoundsToPlayContext soundsToPlayContext)
        {
            var soundsToPlay = _soundsToPlayService.GetSoundsToPlayWhenOpeningProtocolDialog (SoundsToPlayParameters.Create (processState, settings), soundsToPlayContext);
            PlaySounds (processState, soundsToPlay, settings);
            var parameter = new ProtocolDialogProcessorParameter
            {
                Device = device,
                Adapter = adapter,
                ProcessState = processState,
            };
            applicationWindow.ShowUserControl ("ProtocolKey", parameter);
            await parameter.WaitForProcessingFinishedAsync ();
        }
        /// <summary>
        /// Runs on the WPF dispatcher, where the window is resolved by view key and its DataContext
        /// is cast to the navigator for the parameter type; a DataContext of any other type throws
        /// InvalidCastException. NavigateToAsync is not awaited inside the lambda, so the returned
        /// task completes once navigation has started, not when it has finished.
        /// </summary>
        private async Task OpenDialogAsync<TParameter> (TParameter parameter, string viewKey = "ApplicationWindowKey") where TParameter : ViewParameterBase
        {
            await Application.Current.Dispatcher.InvokeAsync (() =>
            {
                var window = _serviceLocator.GetInstance<Window> (viewKey);
                var navigator = (INavigator<TParameter>)window.DataContext;
                navigator.NavigateToAsync (parameter);
            });
        }
        /// <summary>
        /// Logs only an invalid result; a valid result produces no output.
        /// </summary>
        private void LogJobImportValidation (ValidationResult<bool> jobImportValidation)
        {
            if (jobImportValidation.IsValid)
                return;
            _logger.Info (jobImportValidation.Error.ToLogMessage ());
        }
        /// <summary>
        /// Re-sends both tray items from the current state: Update Now follows CanUpdateNow, and
        /// Exit is disabled while an execution window is open. It is called around every change of
        /// the three flags and in both device event handlers.
        /// </summary>
        private void SetTrayMenuState ()
            => _messenger.Send<IEnumerable<MenuItemMessage>> (new[]
                                {
                                    new MenuItemMessage (MenuItemType.UpdateNow, CanUpdateNow, true, false),
                                    new MenuItemMessage (MenuItemType.Exit,      !_isApplicationWindowDisplaying, true, false),
                                });
        /// <summary>
        /// True only when a device is connected, the execution queue is empty and none of the three
        /// flags is set. For example, one device connected while its execution window is still open
        /// gives false.
        /// </summary>
        private bool CanUpdateNow
            => IsAnyDeviceConnected &&
               HasNoPendingExecutions &&
               !_isCheckingReachableBackend &&
               !_isStandaloneProtocolWindowDisplaying &&
               !_isApplicationWindowDisplaying;
        private bool HasNoPendingExecutions => _executionStackProcessor.Count == 0;
        /// <summary>
        /// Sums the connected devices across all adapters; for example, counts of 0 and 2 give 2,
        /// which is true.
        /// </summary>
        private bool IsAnyDeviceConnected => _adapters.Sum (x => x.ConnectedDevices.Count) > 0;
        private void SetAudioPlaybackTrayMenuState (ValidationResult<bool> canImportJobs, JobImportSettingsModelForClient jobImportSettings)
            => _audioPlaybackTrayMenu.UpdateAudioPlaybackMenuItem (canImportJobs, jobImportSettings);
        /// <summary>
        /// Starts playback without awaiting it and adds the task to the state's AudioPlaybacks, so
        /// the calling step continues while the sounds play.
        /// </summary>
        private void PlaySounds (IProcessState processState, SoundToPlay[] soundsToPlay, JobImportSettingsModelForClient settings)
        {
            processState.AudioPlaybacks.Add (_audioService.PlayAsync (soundsToPlay,
                                                                       jobImportSettingsModel: settings));
        }
        /// <summary>
        /// Delegates to Deinitialize, which only undoes adapters that still report IsInitialized.
        /// </summary>
        public void Dispose ()
        {
            Deinitialize ();
        }
    }
}
