/*
 * Base for progress dialogs: sets the given view model as DataContext before loading the XAML
 * content.
 */
using System.Windows.Controls;
using GalaSoft.MvvmLight;

namespace Selravik.Neon.Client.UserControl
{
    public abstract partial class ProgressDialog : System.Windows.Controls.UserControl
    {
        protected ProgressDialog(ViewModelBase viewModel)
        {
            this.DataContext = viewModel;
            InitializeComponent();
        }
    }
}
