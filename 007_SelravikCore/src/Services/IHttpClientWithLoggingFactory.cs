namespace Selravik.Core.Services;

/// <summary>
/// Factory for creating instances of <see cref="IHttpClientWithLogging"/>.
/// </summary>
public interface IHttpClientWithLoggingFactory<TServiceType>
{
    /// <summary>
    /// TServiceType distinguishes clients per consumer, so each can be configured separately.
    /// </summary>
    IHttpClientWithLogging CreateClient();
}
