/*
 * Tests whether a configuration can reach the server, returning a flag and an error text.
 */
using System.Threading.Tasks;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IConnectionCheckService
	{
		Task<(bool isValid, string error)> CheckConnectionAsync(Models.Configuration model);
	}
}
