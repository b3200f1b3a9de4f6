/*
 * Progress view model for firmware updates. After the base navigation, it hands the parameter and
 * itself to the firmware processor and awaits it, so navigation ends when processing ends.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public class FirmwareUpdateProgressViewModel : ProgressViewModelBase<FirmwareProcessorParameter>
    {
        private readonly FirmwareUpdateProcessor _processor;

        public FirmwareUpdateProgressViewModel(IMessenger messenger, FirmwareUpdateProcessor processor, IWpfDispatcher wpfDispatcher) : base(messenger, wpfDispatcher)
        {
            _processor = processor;
        }

        public override async Task NavigateToAsync(FirmwareProcessorParameter parameter)
        {
            await base.NavigateToAsync(parameter);
            await _processor.ProcessAsync(parameter, this);
        }
    }
}
