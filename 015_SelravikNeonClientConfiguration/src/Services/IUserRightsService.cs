/*
 * Reports whether the current user holds administrator rights.
 */
namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IUserRightsService
	{
		bool IsUserAdministrator();
	}
}
