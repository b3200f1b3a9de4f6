/*
 * Runs the configuration form workflow through a caller-supplied action that displays the view.
 */
using System;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IConfigurationFormController
	{
		void Execute(Action<IConfigurationFormView> showFormAction);
	}
}
