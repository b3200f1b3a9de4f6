using ModelType = Selravik.Neon.Client.Configuration.Models.Configuration;

namespace Selravik.Neon.Client.Configuration.Services;

public interface IConnectionCheckService
{
    /// <summary>
    /// The tuple pairs the reachability outcome with a message for the user.
    /// </summary>
    System.Threading.Tasks.Task<(System.Boolean result, System.String message)> CheckConnectionAsync(ModelType model);
}
