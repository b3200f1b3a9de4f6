namespace Selravik.Neon.Client.Configuration.Services
{
    /// <summary>
    /// Reports whether the current user has administrator rights.
    /// </summary>
    public interface IUserRightsService
    {
        /// <summary>
        /// True when the current Windows user is in the Administrators role.
        /// </summary>
        /// <returns>True if User has administrator rights, false otherwise.</returns>
        bool IsUserAdministrator();
    }
}
