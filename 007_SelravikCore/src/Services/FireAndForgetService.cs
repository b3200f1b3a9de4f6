using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Selravik.Core.Extensions;

namespace Selravik.Core.Services
{
    /// <summary>
    /// This service runs a function with the input service in a new scope (ie. it cannot use sibling scoped services) and
    /// without waiting for the result (ie. it does not block). This allows to perform a long running task and return to
    /// the caller faster (usually used in hosted services that handle events).
    /// </summary>
    /// <typeparam name="TService">The type of the service.</typeparam>
    internal class FireAndForgetService<TService> : IFireAndForgetService<TService>
    {
        private IScoped<TService> _scopedService;
        private ILogger<FireAndForgetService<TService>> _logger;

        public FireAndForgetService(IScoped<TService> scopedService, ILogger<FireAndForgetService<TService>> logger)
        {
            _scopedService = scopedService;
            _logger = logger;
        }

        public void FireAndForget(Func<TService, Task> action)
        {
            // The task is not awaited; faults are handled by IgnoreWithErrorHandling with this
            // logger rather than reaching the caller.
            _scopedService.InvokeInNewScopeAsync(action).IgnoreWithErrorHandling(_logger);
        }
    }
}
