/*
 * Base for view models that are navigated to with a typed parameter. The non-generic INavigator
 * entry converts the incoming parameter and calls the virtual NavigateToAsync. Any failure becomes
 * a log entry and a message box instead of an exception.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Selravik.Neon.Client.Core.Logger;
using Selravik.Neon.Client.Core.Messaging.Model;

namespace Selravik.Neon.Client.ViewModel
{
    public abstract class UserControlViewModelBase<TParameter> : ViewModelBase, INavigator<TParameter>
    {
        private bool _isNavigated;

        protected UserControlViewModelBase(IMessenger messenger) : base(messenger)
        {
        }

        /// <summary>
        /// Holds default(TParameter) until the first navigation. Overrides must call the base
        /// NavigateToAsync, as SupportViewModel does first, or it stays unset.
        /// </summary>
        protected TParameter Parameter { get; private set; }

        public bool IsNavigated
        {
            get => _isNavigated;
            set => Set(ref _isNavigated, value);
        }

        public virtual Task NavigateToAsync(TParameter parameter)
        {
            Parameter = parameter;
            return Task.CompletedTask;
        }

        async Task INavigator.NavigateToAsync(ViewParameterBase parameter, ILogger logger)
        {
            try
            {
                // A parameter that already is a TParameter is passed as is; otherwise
                // Convert.ChangeType throws unless it implements IConvertible, so a wrong type lands in the catch.
                var navigationParameter = parameter is TParameter typedParameter
                    ? typedParameter
                    : (TParameter)Convert.ChangeType(parameter, typeof(TParameter));
                // Awaited inside the try, so exceptions thrown by an async override are caught as
                // well.
                await NavigateToAsync(navigationParameter);
            }
            catch (Exception e)
            {
                logger.Error(e, "Unexpected fatal error");
                // Nothing is rethrown, so after a handled failure the caller's task completes
                // normally.
                System.Windows.MessageBox.Show("Unexpected fatal error: " + e.Message);

                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
