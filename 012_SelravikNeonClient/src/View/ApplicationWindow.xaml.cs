/*
 * Code-behind for the generic dialog window. It turns view model requests into Close and Activate,
 * refuses to close while hidden, and moves the window by drag deltas. When it closes, it tells the
 * view model so.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.View
{
    public partial class ApplicationWindow
    {
        private readonly ApplicationWindowViewModel _viewModel;

        public ApplicationWindow(ApplicationWindowViewModel viewModel)
        {
            _viewModel = viewModel;
            _viewModel.CloseDialogRequested += OnCloseDialogRequested;
            _viewModel.BringDialogToTheFrontRequested += OnBringDialogToTheFrontRequested;
            DataContext = _viewModel;
            InitializeComponent();
            // Registers the window with the running application's WindowPlace.
            Closing += OnClosing;

            ((NeonApplication)Application.Current).WindowPlace.Register(this);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled while the window is not visible, such as before its first user
            // control has been shown.
            if (!IsVisible)
            {
                e.Cancel = true;
            }
        }

        private void OnCloseDialogRequested(object sender, EventArgs e)
        {
            Close();
        }

        private void OnBringDialogToTheFrontRequested(object sender, EventArgs e)
        {
            Activate();
        }

        private void OnDrag(object sender, DragDeltaEventArgs e)
        {
            // Adds each drag delta to the window position; for example, a delta of (5, -3) moves
            // the window 5 right and 3 up.
            Left += e.HorizontalChange;
            Top += e.VerticalChange;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs after the base close handling and lets the view model report to its parameter
            // that the window is gone.
            _viewModel.OnWindowClosed();
        }
    }
}
