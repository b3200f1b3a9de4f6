namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IUserRightsService
    {
        /// <summary>
        /// True when the current Windows user is in the Administrators role.
        /// </summary>
        bool IsUserAdministrator();
    }
}
