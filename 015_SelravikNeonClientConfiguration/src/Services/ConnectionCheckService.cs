/*
 * Tests a configuration by placing it on the shared settings manager and then sending one request
 * to the client settings endpoint. The web client comes from a fresh service scope. The outcome
 * becomes a success flag and an error text.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;
using Selravik.Neon.Client.Core.Web;
using Selravik.Neon.Web.Contracts.Endpoints;

namespace Selravik.Neon.Client.Configuration.Services
{
	public class ConnectionCheckService : IConnectionCheckService
	{
		private readonly IConnectionCheckSettingsManager _connectionCheckSettingsManager;
		private readonly IServiceProvider _serviceProvider;

		public ConnectionCheckService(IConnectionCheckSettingsManager connectionCheckSettingsManager,
			IServiceProvider serviceProvider)
		{
			_connectionCheckSettingsManager = connectionCheckSettingsManager;
			_serviceProvider = serviceProvider;
		}

		public async Task<(bool isValid, string error)> CheckConnectionAsync(Models.Configuration model)
		{
			using (var serviceScope = _serviceProvider.CreateScope())
			{
				// Stored on the settings manager, which answers ApiKey and ServerUrl lookups from
				// this model.
				_connectionCheckSettingsManager.Model = model;

				var webClient = serviceScope.ServiceProvider.GetRequiredService<IWebClient>();
				try
				{
					// The response is discarded; success means only that no exception was thrown.
					var _ = await webClient.SendAsync(NeonWebEndpoints.ClientSettings);
					return (true, "");
				}
				catch (NeonWebException e) when (e.Message.Contains("google.com"))
				{
					// Error messages mentioning google.com get a note that internet access is also
					// needed.
					return (false, e.Message + "\n\nPlease note: To establish a connection, you also need internet access.");
				}
				catch (NeonWebException e)
				{
					return (false, e.Message);
				}
				catch (Exception e)
				{
					return (false, e.Message);
				}
			}
		}
	}
}
