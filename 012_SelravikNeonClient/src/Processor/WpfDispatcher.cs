/*
 * Queues the action on the application's dispatcher and completes once it has run.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Selravik.Neon.Client.Processor;

internal class WpfDispatcher : IWpfDispatcher
{
	public async Task InvokeAsync(Action action)
	{
		await Application.Current.Dispatcher.InvokeAsync(action);
	}
}
