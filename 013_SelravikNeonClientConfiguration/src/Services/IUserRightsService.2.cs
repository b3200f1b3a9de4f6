namespace Selravik.Neon.Client.Configuration.Services;

/// <summary>
/// Reports whether the current user has administrator rights.
/// </summary>
public interface IUserRightsService
{
    /// <returns>True if User has administrator rights, false otherwise.</returns>
    bool IsUserAdministrator();
}
