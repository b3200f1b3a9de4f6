using System;
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Services
{
    /// <summary>
    /// Each added execution receives a CancellationToken and should observe it, because
    /// StopExecutions waits until all executions are finished.
    /// </summary>
    public interface IExecutionStackProcessor
    {
        /// <summary>
        /// Starts the execution of the executions on the stack.
        /// </summary>
        void StartExecutions();

        /// <summary>
        /// Stops the execution of the executions.
        /// Waits until all executions are finished.
        /// </summary>
        void StopExecutions();

        /// <summary>
        /// Adds the specified execution to the execution stack.
        /// </summary>
        /// <param name="execution">Execution.</param>
        void AddExecution(Func<System.Threading.CancellationToken, Task> execution);

        /// <summary>
        /// Returns the current length of the execution stack.
        /// </summary>
        /// <value>The count.</value>
        int Count { get; }
    }
}
