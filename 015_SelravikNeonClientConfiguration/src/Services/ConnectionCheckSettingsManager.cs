/*
 * Serves settings lookups from a configuration model set just beforehand, so they reflect values
 * that have not yet been saved.
 */
using System;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Core.Settings;

namespace Selravik.Neon.Client.Configuration.Services
{
	public class ConnectionCheckSettingsManager : ISettingsManager, IConnectionCheckSettingsManager
	{
		public Models.Configuration Model { get; set; }

		public T GetSetting<T>(string keyName)
		{
			if (Model == null)
			{
				throw new Exception("model is null");
			}

			string stringValue;
			// Only ApiKey and ServerUrl are served; any other key, including Culture, throws.
			switch (keyName)
			{
				case "ApiKey":
					stringValue = Model.ApiKey;
					break;
				case "ServerUrl":
					stringValue = Model.ServerUrl;
					break;

				default:
					throw new Exception("cannot deliver settings with key " + keyName);
			}

			// A null value converts to null for reference types such as string, but fails for
			// value types.
			return (T) Convert.ChangeType(stringValue, typeof(T));
		}
	}
}
