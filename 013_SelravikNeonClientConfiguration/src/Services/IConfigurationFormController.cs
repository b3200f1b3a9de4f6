/*
 * Runs a configuration session; showFormAction receives the view to display.
 */
using System;

namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IConfigurationFormController
    {
        void Execute(Action<IConfigurationFormView> showFormAction);
    }
}
