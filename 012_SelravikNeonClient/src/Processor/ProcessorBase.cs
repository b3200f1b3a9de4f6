/*
 * Base for a device processing step shown in a progress view model. ProcessAsync stores the
 * parameter, view model and state, then loads the result-window settings. It subscribes to
 * device-disconnect and button events and fills the view model. After that it either runs at once
 * or waits for the update button when confirmation is needed. A run reports progress, shows the
 * unplug warning, awaits the subclass's ExecuteProcessConcreteAsync and then calls
 * ProcessFinished. ProcessFinished unsubscribes and notifies the parameter. Cancel, or a
 * disconnect of the shown device while confirmation is pending, also finishes.
 */
using System;
using System.Threading.Tasks;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.ViewModel;
using Selravik.Neon.Web.Contracts.Mapping;

namespace Selravik.Neon.Client.Processor;

public abstract class ProcessorBase<TParameter>
	where TParameter : ProcessorParameterBase
{
	/// <summary>
	/// Both stay null until ProcessAsync loads the client settings. Their getters throw before
	/// that.
	/// </summary>
	private int? _resultWindowDisplayDuration;

	private bool? _isResultWindowDisplayDurationEnabled;

	protected abstract Task ExecuteProcessConcreteAsync();

	protected ITaskDelayer TaskDelayer { get; }

	protected IDeviceManager DeviceManager { get; }

	protected IWpfDispatcher WpfDispatcher { get; }

	protected INeonClientLocalizationService LocalizationService { get; }

	protected TParameter Parameter { get; private set; }

	protected ProgressViewModelBase<TParameter> ViewModel { get; private set; }

	protected IProcessState State { get; private set; }

	protected ILogger Logger { get; private set; }

	/// <summary>
	/// Used as seconds by ProtocolDialogProcessor. A null server value becomes 0.
	/// </summary>
	protected int ResultWindowDisplayDuration
	{
		get
		{
			int? result = _resultWindowDisplayDuration;
			if (!result.HasValue)
			{
				throw new Exception("not initialized yet");
			}
			return result.GetValueOrDefault();
		}
		private set
		{
			_resultWindowDisplayDuration = value;
		}
	}

	protected bool IsResultWindowDisplayDurationEnabled
	{
		get
		{
			bool? result = _isResultWindowDisplayDurationEnabled;
			if (!result.HasValue)
			{
				throw new Exception("not initialized yet");
			}
			return result.GetValueOrDefault();
		}
		private set
		{
			_isResultWindowDisplayDurationEnabled = value;
		}
	}

	/// <summary>
	/// The wait used by DelayUiAsync.
	/// </summary>
	protected TimeSpan GeneralDelay { get; } = TimeSpan.FromMilliseconds(500.0);


	protected ProcessorBase(INeonClientLocalizationService localizationService, IDeviceManager deviceManager, IWpfDispatcher wpfDispatcher, ITaskDelayer taskDelayer, ILogger logger)
	{
		LocalizationService = localizationService;
		DeviceManager = deviceManager;
		WpfDispatcher = wpfDispatcher;
		TaskDelayer = taskDelayer;
		Logger = logger;
	}

	public async Task ProcessAsync(TParameter parameter, ProgressViewModelBase<TParameter> viewModel)
	{
		Parameter = parameter;
		ViewModel = viewModel;
		State = parameter.ProcessState;
		// Must run before SetViewModelProperties, which reads both duration properties and would
		// otherwise throw.
		await SetResultWindowDisplayDurationPropertiesAsync();
		WireEvents();
		SetViewModelProperties();
		// When confirmation is needed, execution starts only from OnUpdateButtonClicked.
		if (!viewModel.NeedsConfirmation)
		{
			await ExecuteProcessAsync();
		}
	}

	private async Task SetResultWindowDisplayDurationPropertiesAsync()
	{
		// Only the first tuple item, the settings model, is used.
		Web.Contracts.Models.ClientSettingsModelForClient clientSettings = (await DeviceManager.GetClientSettingsAsync()).Item1;
		ResultWindowDisplayDuration = clientSettings.ResultWindowDisplayDuration.GetValueOrDefault();
		IsResultWindowDisplayDurationEnabled = clientSettings.IsResultWindowDisplayDurationEnabled;
	}

	private void WireEvents()
	{
		if (Parameter.Adapter != null)
		{
			Parameter.Adapter.DeviceDisconnected += OnDeviceDisconnected;
		}
		ViewModel.UpdateButtonClicked += OnUpdateButtonClicked;
		ViewModel.CancelButtonClicked += OnCancelButtonClicked;
	}

	private void UnwireEvents()
	{
		if (Parameter.Adapter != null)
		{
			Parameter.Adapter.DeviceDisconnected -= OnDeviceDisconnected;
		}
		ViewModel.UpdateButtonClicked -= OnUpdateButtonClicked;
		ViewModel.CancelButtonClicked -= OnCancelButtonClicked;
	}

	protected virtual void SetViewModelProperties()
	{
		ViewModel.Device = Parameter.Device;
		ProgressViewModelBase<TParameter> viewModel = ViewModel;
		IDevice device = ViewModel.Device;
		// False when no device is set.
		viewModel.IsMobile = ((device != null) ? FirmwareDeviceTypeMapping.IsMobile(device.Type) : false);
		// Example: enabled with a duration of 10 gives the auto-close text formatted with 10. When
		// disabled, the text is null.
		ViewModel.ClosingInfo = (IsResultWindowDisplayDurationEnabled ? LocalizationService.GetLocalizedString("TextAutoClosingInfoAfterProcessFinished", ResultWindowDisplayDuration) : null);
	}

	protected virtual void OnCancelButtonClicked(object sender, EventArgs e)
	{
		ProcessFinished();
	}

	private async void OnUpdateButtonClicked(object sender, EventArgs e)
	{
		// Cleared before running, so a later disconnect no longer finishes the process through
		// OnDeviceDisconnected.
		ViewModel.NeedsConfirmation = false;
		await ExecuteProcessAsync();
	}

	private async Task ExecuteProcessAsync()
	{
		ViewModel.ReportProgress(string.Empty, true);
		ViewModel.WarningInfo = LocalizationService.GetLocalizedString("DoNotUnplugWarning");
		await ExecuteProcessConcreteAsync();
		ProcessFinished();
	}

	protected async Task DelayUiAsync()
	{
		await TaskDelayer.DelayAsync(GeneralDelay);
	}

	private void OnDeviceDisconnected(object sender, DeviceEventArgs args)
	{
		// Finishes only while confirmation is still pending and the disconnected device is the one
		// shown. Once the process runs, this handler does nothing.
		if (ViewModel.NeedsConfirmation && args.Device.Id == ViewModel.Device.Id)
		{
			ProcessFinished();
		}
	}

	protected void ProcessFinished()
	{
		// Unsubscribes first, so later clicks or disconnects no longer reach this processor before
		// the parameter is told it finished.
		UnwireEvents();
		Parameter.OnProcessingFinished();
	}
}
