/*
 * Progress view model with no processor; navigating it does only what the base class does, over
 * the base parameter type.
 */
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Device;
using Selravik.Neon.Client.Core.Messaging.Model;
using Selravik.Neon.Client.Processor;

namespace Selravik.Neon.Client.ViewModel
{
    public class DesignTimeProgressViewModel : ProgressViewModelBase<ViewParameterBase>
    {
        public DesignTimeProgressViewModel(IMessenger messenger, IWpfDispatcher wpfDispatcher) : base(messenger, wpfDispatcher)
        {
        }
    }
}
