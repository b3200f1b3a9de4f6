/*
 * Protocol dialog view whose constructor sets the given ProtocolDialogViewModel as DataContext
 * before loading its XAML.
 */
using System.Windows.Controls;
using Selravik.Neon.Client.Presentation;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    public partial class ProtocolDialog : System.Windows.Controls.UserControl
    {
        public ProtocolDialog(ProtocolDialogViewModel viewModel)
        {
            this.DataContext = viewModel;
            InitializeComponent();
        }
    }
}
