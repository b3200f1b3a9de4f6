using System.Threading.Tasks;

namespace Selravik.Neon.Client.Core.Messaging.Model
{
    public interface INavigator
    {
        /// <summary>
        /// Initialize the view for view parameter.
        ///
        /// Returns a Task that will resolve when the view is closed. This Task provides an option to wait
        /// for the view to be closed before we continue the workflow. (e.g. open view A, wait until view A is closed,
        /// copy files, open view B, wait until view B is close, switch view to something else)
        /// </summary>
        Task NavigateToAsync(ViewParameterBase parameter, Logger.ILogger logger);
        bool IsNavigated { get; set; }
    }

    /// <summary>
    /// Contravariant in TParameter, so a navigator for a base parameter type can be used where one
    /// for a derived type is expected.
    /// </summary>
    public interface INavigator<in TParameter> : INavigator
    {
        Task NavigateToAsync(TParameter parameter);
    }
}
