/*
 * Write-only access to the model that connection-check settings lookups read from.
 */
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IConnectionCheckSettingsManager
	{
		Models.Configuration Model { set; }
	}
}
