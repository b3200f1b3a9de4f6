/*
 * Progress view model for the protocol dialog. It also exposes a ProtocolViewModel property that
 * notifies bindings when replaced. Navigation runs the base step, then passes the parameter and
 * this view model to the protocol processor and awaits it, so navigation lasts as long as
 * processing does.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public class ProtocolDialogViewModel : ProgressViewModelBase<ProtocolDialogProcessorParameter>
    {
        private ProtocolViewModel _protocolViewModel;
        public ProtocolViewModel ProtocolViewModel
        {
            get => _protocolViewModel;
            set => Set(ref _protocolViewModel, value);
        }

        private readonly ProtocolDialogProcessor _processor;

        public ProtocolDialogViewModel(IMessenger messenger, ProtocolDialogProcessor processor,
            IWpfDispatcher wpfDispatcher) : base(messenger, wpfDispatcher)
        {
            _processor = processor;
        }

        public override async Task NavigateToAsync(ProtocolDialogProcessorParameter parameter)
        {
            await base.NavigateToAsync(parameter);
            await _processor.ProcessAsync(parameter, this);
        }
    }
}
