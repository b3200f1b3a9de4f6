/*
 * Decides administrator status by checking the current Windows identity against the built-in
 * Administrators role.
 */
using System.Security.Principal;

namespace Selravik.Neon.Client.Configuration.Services
{
	public class UserRightsService : IUserRightsService
	{
		public bool IsUserAdministrator()
		{
			var identity = WindowsIdentity.GetCurrent();
			var principal = new WindowsPrincipal(identity);
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}
	}
}
