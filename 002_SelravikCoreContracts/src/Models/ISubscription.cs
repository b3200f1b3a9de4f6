namespace Selravik.Core.Contracts.Models;

/// <summary>
/// Disposing ends the subscription.
/// </summary>
public interface ISubscription : IDisposable
{
}
