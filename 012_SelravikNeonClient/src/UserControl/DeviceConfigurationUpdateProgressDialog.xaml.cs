/*
 * Progress dialog for device configuration updates; ProgressDialog makes the given view model its
 * DataContext.
 */
using Selravik.Neon.Client.Presentation;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    public class DeviceConfigurationUpdateProgressDialog : ProgressDialog
    {
        public DeviceConfigurationUpdateProgressDialog(DeviceConfigurationUpdateProgressViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
