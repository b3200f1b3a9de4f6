/*
 * Progress dialog for job imports; ProgressDialog makes the given view model its DataContext.
 */
using Selravik.Neon.Client.Presentation;
using Selravik.Neon.Client.ViewModel;

namespace Selravik.Neon.Client.UserControl
{
    public class JobImportProgressDialog : ProgressDialog
    {
        public JobImportProgressDialog(JobImportProgressViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
