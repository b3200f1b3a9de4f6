/*
 * Drives the result dialog. It fills the view model with a protocol built from the process state,
 * and its execution is only a wait until the dialog may close. When auto-close is allowed, it
 * shows a per-second countdown and waits the configured seconds, then returns so the base
 * finishes. A click on the protocol tree cancels that wait and stops the countdown, and closing
 * then needs the close button. The close button cancels the delay and releases the semaphore the
 * wait listens on. The handlers and the wait share the cancellation source and the clicked flag.
 * Dispose releases the source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Selravik.Core.Services;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Localization;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.Processor;

public class ProtocolDialogProcessor : ProcessorBase<ProtocolDialogProcessorParameter>, IDisposable
{
	/// <summary>
	/// Awaited by WaitForCloseButtonClickedAsync and released by OnCloseButtonClicked.
	/// </summary>
	private readonly ISemaphore _onCloseButtonClicked;

	/// <summary>
	/// Cancelled by the close button or a tree click to cut the auto-close delay short.
	/// </summary>
	private readonly CancellationTokenSource _autoCloseDelayerCancellationTokenSource = new CancellationTokenSource();

	private bool _clickedOnProtocolTreeView;

	/// <summary>
	/// Casts the base view model, so the caller must pass a ProtocolDialogViewModel.
	/// </summary>
	internal ProtocolDialogViewModel ViewModel => (ProtocolDialogViewModel)base.ViewModel;

	public ProtocolDialogProcessor(INeonClientLocalizationService localizationService, IDeviceManager deviceManager, IWpfDispatcher wpfDispatcher, ISemaphore onCloseButtonClicked, ITaskDelayer taskDelayer, ILogger logger)
		: base(localizationService, deviceManager, wpfDispatcher, taskDelayer, logger)
	{
		_onCloseButtonClicked = onCloseButtonClicked;
	}

	protected override void SetViewModelProperties()
	{
		base.SetViewModelProperties();
		ViewModel.ProtocolViewModel = ProtocolViewModel.FromProcessState(base.Parameter.ProcessState, base.Parameter.Device, base.LocalizationService, base.Logger);
		// Attached as anonymous delegates, so the base's UnwireEvents does not remove them.
		ViewModel.CloseButtonClicked += delegate
		{
			OnCloseButtonClicked();
		};
		ViewModel.ProtocolViewModel.ProtocolClicked += delegate
		{
			OnProtocolTreeViewClicked();
		};
	}

	internal void OnCloseButtonClicked()
	{
		// Cancels before releasing, so a pending auto-close delay also ends.
		_autoCloseDelayerCancellationTokenSource.Cancel();
		_onCloseButtonClicked.Release();
	}

	internal void OnProtocolTreeViewClicked()
	{
		_clickedOnProtocolTreeView = true;
		// Clears the countdown text. The timer sees the flag on its next tick and stops.
		ViewModel.ClosingInfo = null;
		_autoCloseDelayerCancellationTokenSource.Cancel();
	}

	protected override async Task ExecuteProcessConcreteAsync()
	{
		await WaitUntilAllowedToProceedAsync();
	}

	private async Task WaitUntilAllowedToProceedAsync()
	{
		MakeWindowCloseable();
		if (CanProcessBeAutoClosedAfterDelay())
		{
			ShowAutoCloseCountdown();
			await DelayUntilWindowCanBeAutoClosedAsync(base.ResultWindowDisplayDuration, _autoCloseDelayerCancellationTokenSource);
			// After the delay ends, by elapsing or by cancellation, a tree click means the user
			// must close explicitly. Otherwise the method returns and the base finishes.
			if (IsProtocolTreeViewClicked())
			{
				await WaitForCloseButtonClickedAsync();
			}
		}
		else
		{
			await WaitForCloseButtonClickedAsync();
		}
	}

	private void ShowAutoCloseCountdown()
	{
		// Example with 3: shows 3 at once, then 2 and 1 on the next ticks, and the third tick
		// reaches 0 and stops the timer.
		int countdown = base.ResultWindowDisplayDuration;
		DispatcherTimer timer = new DispatcherTimer
		{
			Interval = TimeSpan.FromSeconds(1.0)
		};
		PublishCountdownInfo();
		EventHandler onTick = delegate
		{
			countdown--;
			// The timer also stops early once the protocol tree was clicked.
			if (countdown == 0 || _clickedOnProtocolTreeView)
			{
				timer.Stop();
			}
			else
			{
				PublishCountdownInfo();
			}
		};
		timer.Tick += onTick;
		timer.Start();
		void PublishCountdownInfo()
		{
			ViewModel.ClosingInfo = base.LocalizationService.GetLocalizedString("TextAutoClosingInfo", countdown);
		}
	}

	public void Dispose()
	{
		_autoCloseDelayerCancellationTokenSource.Dispose();
	}

	private bool IsProtocolTreeViewClicked()
	{
		return _clickedOnProtocolTreeView;
	}

	private void MakeWindowCloseable()
	{
		ViewModel.ClosingInfo = "";
	}

	private async Task WaitForCloseButtonClickedAsync()
	{
		await _onCloseButtonClicked.WaitForReleaseAsync();
	}

	/// <summary>
	/// A duration of 0 gives no delay.
	/// </summary>
	private async Task DelayUntilWindowCanBeAutoClosedAsync(int delaySeconds, CancellationTokenSource cancellationTokenSource)
	{
		await TaskDelayer.DelayAsync(TimeSpan.FromSeconds(delaySeconds), cancellationTokenSource.Token);
	}

	private bool CanProcessBeAutoClosedAfterDelay()
	{
		bool hasNoError = !base.Parameter.ProcessState.HasError;
		bool hasAnyActiveOperation = base.Parameter.ProcessState.OperationActivations.HasAnyActiveOperation;
		// A requested cancellation allows auto-close whatever the errors or settings. Otherwise
		// the setting must be enabled, there must be no error and at least one operation must be
		// active. Example: enabled, no error and no active operation means waiting for the close
		// button.
		return base.Parameter.ProcessState.CancellationToken.IsCancellationRequested || (base.IsResultWindowDisplayDurationEnabled && hasNoError && hasAnyActiveOperation);
	}
}
