/*
 * Runs a WPF Dispatcher on its own background STA thread and lets other threads run delegates on
 * it synchronously. The constructor starts the thread. Each dispatch call first waits for the
 * thread to publish its Dispatcher, then blocks in Invoke until the delegate has run.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Selravik.Neon.Client.Core.Logger;

namespace Selravik.Neon.Client.Core.Threading
{
    public class MessagePumpDispatcher: IDisposable
    {
        private readonly ManualResetEventSlim _creatingThreadComplete;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly Thread _thread;
        private readonly ILogger _logger;

        private Dispatcher _dispatcher;

        public MessagePumpDispatcher(ILogger logger)
        {
            _logger = logger;
            _creatingThreadComplete = new ManualResetEventSlim(false);
            _cancellationTokenSource = new CancellationTokenSource();

            _thread = new Thread(RunThread);
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Start();
        }

        private void RunThread()
        {
            try
            {
                _dispatcher = Dispatcher.CurrentDispatcher;
                // Signalled only after the field is set, so waiting callers never see a null
                // dispatcher.
                _creatingThreadComplete.Set();
                // Pumps messages on this thread until the dispatcher shuts down or the thread
                // ends.
                Dispatcher.Run();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "An unexpected error occured.");

                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        public void Dispatch(Action action)
        {
            _creatingThreadComplete.Wait(_cancellationTokenSource.Token);
            _dispatcher.Invoke(action);
        }

        public Task<T> DispatchAsync<T>(Func<T> action)
        {
            _creatingThreadComplete.Wait(_cancellationTokenSource.Token);

            // The delegate runs synchronously and its result is wrapped in an already completed
            // task, so the call returns only after the delegate finishes.
            return Task.FromResult(_dispatcher.Invoke(action));  
        }

        public Task DispatchAsync(Action action)
        {
            _creatingThreadComplete.Wait(_cancellationTokenSource.Token);

            _dispatcher.Invoke(action);
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            // Cancelling first releases callers still waiting for the dispatcher; they get
            // OperationCanceledException.
            _cancellationTokenSource.Cancel();
            _thread.Abort();
        }
    }
}
