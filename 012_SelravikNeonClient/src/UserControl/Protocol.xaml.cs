/*
 * Code-behind for the protocol view. Clicking a tree item toggles its expansion instead of
 * selecting it, and mouse presses are forwarded to the ProtocolViewModel in DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    public partial class Protocol : System.Windows.Controls.UserControl
    {
        public Protocol()
        {
            InitializeComponent();
        }

        private void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is TreeViewItem treeViewItem) || e.Handled) return;

            // Clearing the selection lets the next click select, and so toggle, the same item
            // again.
            treeViewItem.IsSelected = false;
            treeViewItem.IsExpanded = !treeViewItem.IsExpanded;

            e.Handled = true;
        }

        private void OnMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModel.RaiseProtocolClicked();
        }

        /// <summary>
        /// The cast throws if DataContext is not a ProtocolViewModel.
        /// </summary>
        private ProtocolViewModel ViewModel => (ProtocolViewModel)DataContext;
    }
}
