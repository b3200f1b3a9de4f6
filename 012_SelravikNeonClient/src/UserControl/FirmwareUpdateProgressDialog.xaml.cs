/*
 * Progress dialog for firmware updates; ProgressDialog makes the given view model its DataContext.
 */
using Selravik.Neon.Client.Presentation;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    public class FirmwareUpdateProgressDialog : ProgressDialog
    {
        public FirmwareUpdateProgressDialog(FirmwareUpdateProgressViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
