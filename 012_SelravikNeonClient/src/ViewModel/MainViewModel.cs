/*
 * Empty view model used as the main window's data context.
 */
using GalaSoft.MvvmLight;

namespace Selravik.Neon.Client.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
    }
}
