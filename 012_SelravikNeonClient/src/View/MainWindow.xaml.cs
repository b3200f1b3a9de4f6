/*
 * Main window, bound to MainViewModel; IMainWindow.Close is implemented explicitly, so it is
 * reachable only through the interface.
 */
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.View
{
    public partial class MainWindow : IMainWindow
    {
        public MainWindow(MainViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();
        }

        void IMainWindow.Close()
        {
            Close();
        }
    }
}
