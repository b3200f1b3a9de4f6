/*
 * View model behind the generic dialog window. A caller builds an ApplicationWindowViewParameter
 * and navigates this model to it; from then on, events on the parameter drive the window.
 * NavigateToAsync copies the button and topmost settings and subscribes to the parameter's close,
 * bring-to-front, show-control and visibility events. Showing a control resolves it by key from
 * the service locator, makes it the Content and navigates its own view model. The window starts
 * Hidden and takes the parameter's requested visibility only when the first control appears. Close
 * and bring-to-front requests are passed on the UI dispatcher to the window's own events.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;


namespace Selravik.Neon.Client.ViewModel
{
    public class ApplicationWindowViewModel : UserControlViewModelBase<ApplicationWindowViewParameter>
    {
        public event EventHandler CloseDialogRequested;
        public event EventHandler BringDialogToTheFrontRequested;

        private readonly IServiceLocator _serviceLocator;
        private readonly ILogger _logger;

        private UIElement _content;
        private Visibility _visibility;
        /// <summary>
        /// Holds the parameter's requested visibility until the first user control is shown.
        /// </summary>
        private Visibility _initialVisibility;
        /// <summary>
        /// Makes the initial visibility apply only once per navigation, so later controls do not
        /// override visibility changes made in the meantime.
        /// </summary>
        private bool _initialVisibilityApplied;
        private bool _hasMinimizeButton;
        private bool _hasCloseButton;
        private bool _isAlwaysOnTop;

        public RelayCommand<Window> MinimizeCommand { get; }
        public RelayCommand<Window> CloseCommand { get; }

        public ApplicationWindowViewModel(IMessenger messenger, IServiceLocator serviceLocator, ILogger logger) : base(messenger)
        {
            _serviceLocator = serviceLocator;
            _logger = logger;
            Visibility = Visibility.Hidden; // To prevent the short opening and closing of the window
            MinimizeCommand = new RelayCommand<Window>(ExecuteMinimizeCommand);
            CloseCommand = new RelayCommand<Window>(ExecuteCloseCommand);
        }

        public UIElement Content
        {
            get => _content;
            private set => Set(ref _content, value);
        }

        public Visibility Visibility
        {
            get => _visibility;
            set => Set(ref _visibility, value);
        }

        public bool HasMinimizeButton
        {
            get => _hasMinimizeButton;
            set => Set(ref _hasMinimizeButton, value);
        }

        public bool HasCloseButton
        {
            get => _hasCloseButton;
            set => Set(ref _hasCloseButton, value);
        }

        public bool IsAlwaysOnTop
        {
            get => _isAlwaysOnTop;
            set => Set(ref _isAlwaysOnTop, value);
        }

        public override Task NavigateToAsync(ApplicationWindowViewParameter parameter)
        {
            base.NavigateToAsync(parameter);
            HasMinimizeButton = parameter.HasMinimizeButton;
            HasCloseButton = parameter.HasCloseButton;
            IsAlwaysOnTop = parameter.IsAlwaysOnTop;
            _initialVisibility = parameter.Visibility;
            // Reset here so that each new parameter gets its own first-control visibility step.
            _initialVisibilityApplied = false;
            parameter.CloseDialogRequested += OnCloseDialogRequested;
            parameter.BringDialogToTheFrontRequested += OnBringDialogToTheFrontRequested;
            parameter.ShowUserControlRequested += OnShowUserControl;
            parameter.UpdateVisibilityRequested += OnUpdateVisibilityRequested;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Forwards on the UI dispatcher so the window's handler can call Close; if nothing has
        /// subscribed, it throws InvalidOperationException inside the dispatcher call.
        /// </summary>
        private async void OnCloseDialogRequested(object s, EventArgs e)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (CloseDialogRequested == null)
                {
                    throw new InvalidOperationException();
                }

                CloseDialogRequested.Invoke(this, EventArgs.Empty);
            });
        }

        private void OnShowUserControl(object sender, (string ViewKey, ViewParameterBase ViewParameter) eventArgs)
        {
            // BeginInvoke only queues the work, so whatever raised the event returns before the
            // control is created.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var (viewKey, viewParameter) = eventArgs;

                // The key chooses the control; for example, "SupportKey" resolves the user control
                // registered under that name.
                var clientUserControl = _serviceLocator.GetInstance<System.Windows.Controls.UserControl>(viewKey);

                Content = clientUserControl;

                if (!_initialVisibilityApplied)
                {
                    _initialVisibilityApplied = true;
                    Visibility = _initialVisibility;
                }

                // The control's DataContext must implement INavigator. Its NavigateToAsync task is
                // not awaited, so the control's navigation may still be running after this
                // callback ends.
                var navigator = (INavigator)clientUserControl.DataContext;
                navigator.IsNavigated = true;
                navigator.NavigateToAsync(viewParameter, _logger);
            }));
        }

        /// <summary>
        /// Like the close forwarding, this throws InvalidOperationException on the dispatcher if
        /// the window has not subscribed.
        /// </summary>
        private async void OnBringDialogToTheFrontRequested(object s, EventArgs e)
        {
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (BringDialogToTheFrontRequested == null)
                {
                    throw new InvalidOperationException();
                }

                BringDialogToTheFrontRequested.Invoke(this, EventArgs.Empty);
            });
        }

        private void ExecuteMinimizeCommand(Window window)
        {
            window.WindowState = WindowState.Minimized;
        }

        private void ExecuteCloseCommand(Window window)
        {
            window.Close();
        }

        /// <summary>
        /// Called from the window's OnClosed; it tells the current parameter that the window has
        /// finished.
        /// </summary>
        public void OnWindowClosed()
        {
            Parameter.OnProcessingFinished();
        }

        private void OnUpdateVisibilityRequested(object s, bool isVisible)
        {
            // true maps to Visible and false to Hidden, not Collapsed.
            Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
