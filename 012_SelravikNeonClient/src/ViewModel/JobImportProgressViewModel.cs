/*
 * Progress view model for job imports. The base navigation runs first, then the import processor
 * receives the parameter and this view model, and the whole navigation awaits that processing.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public class JobImportProgressViewModel : ProgressViewModelBase<JobImportProcessorParameter>
    {
        private readonly JobImportProcessor _processor;

        public JobImportProgressViewModel(IMessenger messenger, JobImportProcessor processor, IWpfDispatcher wpfDispatcher) : base(messenger, wpfDispatcher)
        {
            _processor = processor;
        }

        public override async Task NavigateToAsync(JobImportProcessorParameter parameter)
        {
            await base.NavigateToAsync(parameter);
            await _processor.ProcessAsync(parameter, this);
        }
    }
}
