/*
 * Support dialog code-behind that binds a SupportViewModel and hands clicked hyperlinks to
 * Process.Start.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    /// <summary>
    /// Interaction logic for SupportDialog.xaml
    /// </summary>
    public partial class SupportDialog : System.Windows.Controls.UserControl
    {
        public SupportDialog(SupportViewModel viewModel)
        {
            this.DataContext = viewModel;
            InitializeComponent();
        }

        private void OnHyperlinkClicked(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            // Handled stops the RequestNavigate event from routing any further.
            e.Handled = true;
        }
    }
}
