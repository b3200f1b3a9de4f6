/*
 * Progress view model for a device configuration update. Navigation first lets the base class
 * handle the parameter, then passes the parameter and this view model to the processor. The
 * returned task finishes only when processing finishes.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public class DeviceConfigurationUpdateProgressViewModel : ProgressViewModelBase<DeviceConfigurationUpdateProcessorParameter>
    {
        private readonly DeviceConfigurationUpdateProcessor _processor;

        public DeviceConfigurationUpdateProgressViewModel(IMessenger messenger,
            DeviceConfigurationUpdateProcessor processor, IWpfDispatcher wpfDispatcher) : base(messenger, wpfDispatcher)
        {
            _processor = processor;
        }

        public override async Task NavigateToAsync(DeviceConfigurationUpdateProcessorParameter parameter)
        {
            await base.NavigateToAsync(parameter);
            await _processor.ProcessAsync(parameter, this);
        }
    }
}
