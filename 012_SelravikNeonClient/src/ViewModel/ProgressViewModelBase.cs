/*
 * Shared state for progress dialogs. It holds bindable properties for status, percent, warnings,
 * confirmation and the update button caption. Its three commands do nothing but raise matching
 * events. ReportProgress sends its changes through IWpfDispatcher, so it can be called off the UI
 * thread. Setting Device rebuilds the header view model from the device's name and serial number.
 */
using System;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public abstract class ProgressViewModelBase<TParameter> : UserControlViewModelBase<TParameter>
        where TParameter : ViewParameterBase
    {
        /// <summary>
        /// Raised by the matching commands through null-conditional calls, so a click with no
        /// subscriber does nothing.
        /// </summary>
        public event EventHandler UpdateButtonClicked;
        public event EventHandler CancelButtonClicked;
        public event EventHandler CloseButtonClicked;

        private readonly IWpfDispatcher _wpfDispatcher;
        private int _progress;
        private string _status;
        private string _closingInfo;
        private string _warningInfo;
        private bool _isUpdateSuccessful;
        private bool _isIndeterminate;
        private bool _needsConfirmation;
        private string _manualUpdateInfo;
        private string _updateButtonCaption;
        private IDevice _device;
        private bool _isMobile;
        private DialogHeaderViewModel _dialogHeaderViewModel;

        protected ProgressViewModelBase(IMessenger messenger, IWpfDispatcher wpfDispatcher) : base(messenger)
        {
            _wpfDispatcher = wpfDispatcher;
            UpdateCommand = new RelayCommand(InvokeUpdateButtonClicked);
            CancelCommand = new RelayCommand(InvokeCancelButtonClicked);
            CloseCommand = new RelayCommand(InvokeCloseButtonClicked);
        }

        protected void InvokeCloseButtonClicked()
        {
            CloseButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokeCancelButtonClicked()
        {
            CancelButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        protected void InvokeUpdateButtonClicked()
        {
            UpdateButtonClicked?.Invoke(this, EventArgs.Empty);
        }

        public IDevice Device
        {
            get => _device;
            // Device itself raises no change notification. Replacing DialogHeaderViewModel does,
            // which updates header bindings. A null device gives a header with a null Name, so
            // ShouldShowDialogHeader is false.
            set
            {
                _device = value;
                DialogHeaderViewModel = new DialogHeaderViewModel { Name = _device?.Name, SerialNumber = _device?.SerialNumber };
            }
        }

        public DialogHeaderViewModel DialogHeaderViewModel
        {
            get => _dialogHeaderViewModel; 
            private set => Set(ref _dialogHeaderViewModel, value); 
        }

        public bool IsMobile
        {
            get => _isMobile;
            set => Set(ref _isMobile, value); 
        }

        public int Progress
        {
            get => _progress;
            set => Set(ref _progress, value); 
        }

        public string Status
        {
            get => _status;
            set => Set(ref _status, value); 
        }

        public string ClosingInfo
        {
            get => _closingInfo;
            set => Set(ref _closingInfo, value);
        }

        public string WarningInfo
        {
            get => _warningInfo;
            set => Set(ref _warningInfo, value);
        }

        public bool IsUpdateSuccessful
        {
            get => _isUpdateSuccessful;
            set => Set(ref _isUpdateSuccessful, value); 
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set => Set(ref _isIndeterminate, value);
        }

        public bool NeedsConfirmation
        {
            get => _needsConfirmation;
            set => Set(ref _needsConfirmation, value); 
        }

        public string ManualUpdateInfo
        {
            get => _manualUpdateInfo;
            set => Set(ref _manualUpdateInfo, value); 
        }

        public string UpdateButtonCaption
        {
            get => _updateButtonCaption;
            set => Set(ref _updateButtonCaption, value); 
        }

        public RelayCommand CancelCommand { get; }

        public RelayCommand UpdateCommand { get; }

        public RelayCommand CloseCommand { get; }

        /// <summary>
        /// ReportProgress("Copying", false, 40) sets Status to "Copying", IsIndeterminate to false
        /// and Progress to 40. ReportProgress("Waiting") sets IsIndeterminate to true and keeps the
        /// last Progress value. With indeterminate false and percent null, Progress becomes 0.
        /// </summary>
        public void ReportProgress(string status, bool indeterminate = true, int? percent = null)
        {
            // The dispatcher call is not awaited, so the caller continues before the properties
            // change.
            _wpfDispatcher.InvokeAsync(() =>
            {
                Status = status;
                if (indeterminate)
                {
                    IsIndeterminate = true;
                    return;
                }

                IsIndeterminate = false;
                Progress = percent ?? 0;
            });
        }
    }
}
