/*
 * Lets processors queue work on the UI thread through an injectable interface.
 */
using System;
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Processor;

public interface IWpfDispatcher
{
	Task InvokeAsync(Action action);
}
